/*
 * Keeps a rolling list of per-inning counts for one pitching stat and awards the team when the sum
 * across the list reaches the threshold. A new bucket opens each time this team comes up to bat,
 * and the oldest bucket is dropped once the list exceeds the window size.
 */
using UnityEngine;

namespace Game
{
	// Use this class for achievements needing a certain amount of a consecutive innings
	public class PitchingInningStatCountAchievement : SeasonAchievementTracker
	{
		private int _consecutiveInning;
		private int _statCountNeeded;
		private PitchingResults.CumulativeStats _statType;
		private eTeam _team;

		/// <summary>
		/// Starts with one zero bucket so that stats before the first half-inning change have
		/// somewhere to go.
		/// </summary>
		System.Collections.Generic.List<int> _inningStatCount;

		public PitchingInningStatCountAchievement(eTeam team, PitchingResults.CumulativeStats statType, int statCountNeeded, int consecutiveInning)
		{
			_consecutiveInning = consecutiveInning;
			_statCountNeeded = statCountNeeded;
			_statType = statType;
			_team = team;

			_inningStatCount = new System.Collections.Generic.List<int>();
			_inningStatCount.Add(0);
		}
		
		protected override void OnHalfInningChanged()
		{
			base.OnHalfInningChanged();
			
			if(_model.GetOffenseSide() == _teamSide)
			{
				_inningStatCount.Add(0);
				// For example, with a window of 5, adding a sixth bucket removes the oldest one.
				if(_inningStatCount.Count > _consecutiveInning)
					_inningStatCount.RemoveAt(0);
			}
		}
		
		protected override void OnPitchingStatUpdate(LineupCard.PitcherEntry pitcherEntry, PitchingResults.CumulativeStats stat, int qty)
		{
			base.OnPitchingStatUpdate(pitcherEntry, stat, qty);
			
			if(stat == _statType)
			{
				// Only the newest bucket grows, and the sum is taken over every bucket in the
				// window.
				_inningStatCount[_inningStatCount.Count - 1]++;
				
				int totalStrikeOut = 0;
				foreach(int strikeOutCount in _inningStatCount)
				{
					totalStrikeOut += strikeOutCount;
				}
				if(totalStrikeOut >= _statCountNeeded)
					AchievementDone(_team);
			}
		}
	}
}
