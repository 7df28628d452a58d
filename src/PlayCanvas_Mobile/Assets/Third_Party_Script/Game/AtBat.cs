/*
 * Tracks one plate appearance: the ball and strike count, the final result, and which side the
 * batter hits from. Each ApplyPlayResult call updates the count or sets a result directly, then
 * checks for three strikes or four balls. Changing the batter or pitcher re-evaluates the batting
 * side.
 */
using UnityEngine;

namespace Game
{
	public class AtBat 
	{
		
		/******************************************************************/
		public enum AtBatResult
		{
			None = -1,
			BallInPlay,
			StrikeOut,
			Walk,
			HitByPitch,
			
		}
		public const uint kMaxStrikeCount = 3;
		public const uint kMaxBallCount = 4;

		/// <summary>
		/// UpdateBatterSide reads both players, so both must be set when the constructor runs.
		/// </summary>
		public AtBat(PlayerData batter, PlayerData pitcher)
		{
			_batter = batter;
			_pitcher = pitcher;
			
			UpdateBatterSide();
			
			_atBatCount = new AtBatCount();
			_atBatResult = AtBatResult.None;
		}
		
		//accessors
		public PlayerData Batter
		{
			get
			{
				return _batter;
			}

			set
			{
				_batter = value;
				UpdateBatterSide();
			}
		}

		public PlayerData Pitcher
		{
			get
			{
				return _pitcher;
			}
			
			set
			{
				_pitcher = value;
				UpdateBatterSide();
			}
		}

		public bool BattingRightHanded { get { return _battingRighthanded; } }
		/// <summary>
		/// Becomes true once any ball or strike is counted.
		/// </summary>
		public bool Started { get { return ( (_atBatCount.Strikes!=0) || (_atBatCount.Balls!=0) ); } }
		public uint Strikes { get { return _atBatCount.Strikes; } }
		public uint Balls { get { return _atBatCount.Balls; } }
		public AtBatResult Result { get { return _atBatResult;  } }
		
		//public interface
		public void ApplyPlayResult(PlayResult playResult)
		{
			switch(playResult)
			{
			case PlayResult.Ball:				
				_atBatCount.Balls++;				
				break;
				
			case PlayResult.Strike:				
				_atBatCount.Strikes++;				
				break;
				
			case PlayResult.Foul:
				// With two strikes, 2 + 1 < 3 is false, so a foul leaves the count at two and
				// cannot cause a strikeout.
				if ( (_atBatCount.Strikes+1) < kMaxStrikeCount )
				{
					_atBatCount.Strikes++;
				}				
				break;
				
			case PlayResult.HitByPitch:
				_atBatResult = AtBatResult.HitByPitch;
				break;
				
			case PlayResult.BallInPlay:
				_atBatResult = AtBatResult.BallInPlay;
				break;
			}
			
			// Runs after every play, so the count-based result is settled before IsAtBatComplete
			// is next checked.
			TestAtBatResult();
		}
		
		public bool IsAtBatComplete()
		{
			return (_atBatResult!=AtBatResult.None);
		}
		
		//internal plumbing
		
		void UpdateBatterSide()
		{
			// A switch hitter bats right only against a left-handed pitcher. For example, a switch
			// hitter facing a right-hander is set to bat left.
			_battingRighthanded = _batter.BatSide == eHandedness.Right || (_batter.BatSide == eHandedness.Switch && _pitcher.ThrowSide == eHandedness.Left);
		}
		
		void TestAtBatResult()
		{
			// Strikes are tested before balls.
			if (_atBatCount.Strikes==kMaxStrikeCount)
			{
				_atBatResult = AtBatResult.StrikeOut;
			}
			else if (_atBatCount.Balls==kMaxBallCount)
			{
				_atBatResult = AtBatResult.Walk;
			}
		}
		
		
		//members
		PlayerData _batter;
		PlayerData _pitcher;
		bool _battingRighthanded;
		
		AtBatCount		_atBatCount;
		AtBatResult		_atBatResult;
	}
}
