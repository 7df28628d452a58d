/*
 * Fills one leaderboard row's labels from a LeaderboardData entry. SetData stores the entry and
 * redraws at once, so the labels always match the latest data passed in.
 */
using System;
using GameFramework;
using UnityEngine;
using Object = UnityEngine.Object;
using GameFramework.Math;
using Game;

namespace Game
{
public class LeaderboardRenderer : UIRenderer<LeaderboardData>
{
	public LeaderboardData Data { get; protected set; }
	
	[SerializeField] private UILabel _rank;
	[SerializeField] private UITexture _icon;
	[SerializeField] private UILabel _gamerTag;
	[SerializeField] private UILabel _statW;
	[SerializeField] private UILabel _statPct;
	[SerializeField] private UILabel _statHr;
	[SerializeField] private UILabel _statR;
	[SerializeField] private UILabel _statSb;
	[SerializeField] private UILabel _statAvg;
	[SerializeField] private UILabel _statEra;
	[SerializeField] private UILabel _statSo;
	
	public override void SetData( LeaderboardData obj )
	{
		Data = obj;
		SetVisual();
	}
	
	private void SetVisual()
	{
		_rank.text = Data.Rank.ToString();
		_gamerTag.text = Data.GamerTag;
		_statW.text = Data.Wins.ToString();
		// The ".000" format drops the leading zero, so 0.5 renders as ".500" and 1.5 as "1.500".
		_statPct.text = Data.WinPer.ToString( ".000" );
		
		_statHr.text = Data.HomeRuns.ToString();
		_statR.text = Data.Runs.ToString();
		_statSb.text = Data.StolenBases.ToString();
		_statAvg.text = GetBatterAverageString( Data.AVG );
		// "0.00" keeps one integer digit and two decimals, e.g. 3.456 becomes "3.46".
		_statEra.text = Data.ERA.ToString( "0.00" );
		_statSo.text = Data.Strikeouts.ToString();
	}
	
	/// <summary>
	/// A value within 0.0001 of 1.0 is shown as "1.00" instead of the "1.000" that ".000" would
	/// give. Any other value uses ".000", e.g. 0.3 becomes ".300".
	/// </summary>
	private string GetBatterAverageString( double value )
	{
		return FloatExt.AreEqual( (float)value, 1.0f, 0.0001f ) ? "1.00" : value.ToString( ".000" );
	}
}

} // namespace Game
