/*
 * Static conversion factors between imperial and metric units of speed and length.
 */
using UnityEngine;

namespace Game
{
	public class ConversionUtils 
	{
		#region Constants

	    public static readonly float kMilesPerHourToMetersPerSecond	= 0.44704f;
	    public static readonly float kFootToMeter            		= 0.3048f;
	    public static readonly float kInchToMeter            		= 0.0254f;
	    public static readonly float kInchToFoot             		= 1f / 12f;
	    /// <summary>
	    /// These are rounded reciprocals of kFootToMeter (1/0.3048) and kInchToMeter (1/0.0254).
	    /// </summary>
	    public static readonly float kMeterToFoot                   = 3.280840f;
	    public static readonly float kMeterToInch                   = 39.3701f;

		#endregion
	}
}
