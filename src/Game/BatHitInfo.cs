/*
 * Holds the result of one bat contact for the debug menu to inspect: hit type, quality, launch
 * angles and speed off the bat. The bunt variant adds the direction the batter aimed.
 */
using GameFramework.debug;
using UnityEngine;


namespace Game
{
  public class BatHitInfo
  {
    [DebugMenuInspect( "HitType" )]
    public eHitType HitType
    {
      get;
      set;
    }

    [DebugMenuInspect( "HitQuality" )]
    public HitQuality HitQuality
    {
      get;
      set;
    }

    /// <summary>
    /// BuntHitCalculator stores this in degrees, converted from the radians it samples.
    /// </summary>
    [DebugMenuInspect( "VerticalLaunchAngle" )]
    public float VerticalLaunchAngle
    {
      get;
      set;
    }

    [DebugMenuInspect( "HorizontalLaunchAngle" )]
    public float HorizontalLaunchAngle
    {
      get;
      set;
    }

    /// <summary>
    /// BuntHitCalculator stores this in meters per second.
    /// </summary>
    [DebugMenuInspect( "SpeedOffBat" )]
    public float SpeedOffBat
    {
      get;
      set;
    }
  }

  public class BuntHitInfo : BatHitInfo
  {
    [DebugMenuInspect( "HorizontalAiming" )]
    public HitDirection HorizontalAiming
    {
      get;
      set;
    }
  }

}
