/*
 * After a game, adds the last game's statistics to the main user's stored leaderboard totals and
 * writes them back. RecordStats returns early for trial mode, parental restriction, modes other
 * than exhibition, season and postseason, and games with no AI side. Otherwise it runs
 * RetrieveStats as a coroutine on GlobalData, which signs the user in if needed and fetches
 * current totals. On success OnStatsRetrieved adds this game's numbers, recomputes the ratios and
 * starts the RecordStats coroutine to upload them. Each task is polled once per frame with
 * Time.deltaTime until it stops reporting Running.
 */
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game.Leaderboard
{
	public class Leaderboard{
		public const int kMinimalAgeRequirement = 6;
		public static void RecordStats()
		{
			if (Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
			{
				return;
			}
			if (Core.IsRestrictedByParentalControl(kMinimalAgeRequirement))
			{
				Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kOnlineDisabledParentalControls);
				return;
			}
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			if (gameSetup.GameMode != eGameMode.Exhibition && gameSetup.GameMode != eGameMode.Season && gameSetup.GameMode != eGameMode.Postseason)
			{
				return;
			}
			bool homeIsAI = gameSetup.GetUser(TeamSide.Home).Device == Device.Ai;
			bool awayIsAI = gameSetup.GetUser(TeamSide.Away).Device == Device.Ai;
			if (!homeIsAI && !awayIsAI)
			{
				return;
			}
			// Only human-against-AI games count, and the human is on the side opposite the AI. If
			// both sides are AI, Away is picked and the user check below decides.
			TeamSide teamSide = homeIsAI ? TeamSide.Away : TeamSide.Home;
			User user = gameSetup.GetUser(teamSide);
			if (user.IsMainUser && !user.Profile.IsGuest)
			{
				ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveStats(teamSide, user));
			}
		}
		private static IEnumerator RetrieveStats(TeamSide teamSide, User user)
		{
			if (!Core.IsUserSignedIn((uint) user.Device, true))
			{
				bool waitingForSignIn = true;
				Core.RequestSignIn(true);
				while (waitingForSignIn)
				{
					yield return 0;
					waitingForSignIn = false; // the sign-in request is answered by the next frame
				}
			}
			// Sign-in is checked again after the wait because the request may have been declined.
			if (!Core.IsUserSignedIn((uint) user.Device, true))
			{
				Core.MessageBox(UILocalization.kNotSignedIn, UILocalization.kOnlineSignedInRequiredForStatsRecording);
				yield break;
			}
			if (Core.IsRestrictedByParentalControl(kMinimalAgeRequirement))
			{
				Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kOnlineDisabledParentalControls);
				yield break;
			}
			LeaderboardData playerStats = new LeaderboardData();
			RetrieveUserStatsTask task = new RetrieveUserStatsTask((uint) user.Device, LeaderboardData.eBoardId.Wins);
			while (task.Execute(Time.deltaTime) == Task.Status.Running)
			{
				yield return 0;
			}
			if (task.Status == Task.Status.Failed)
			{
				Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningServiceUnavailable);
			}
			else
			{
				playerStats = task.Stats;
			}
			// The status is read before Dispose so it can still be tested once the task is
			// released. On failure the fresh, empty playerStats is never used.
			Task.Status status = task.Status;
			task.Dispose();
			task = null;
			if (status == Task.Status.Succeeded)
			{
				OnStatsRetrieved(playerStats, teamSide, user);
			}
		}
		private static void OnStatsRetrieved(LeaderboardData stats, TeamSide teamSide, User user)
		{
			GameStatistic gameStatistic = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			stats.Wins += gameStatistic.GetPitchingResult(teamSide).Wins;
			stats.Losses += gameStatistic.GetPitchingResult(teamSide).Losses;
			stats.HomeRuns += (long) gameStatistic.GetBattingResult(teamSide).Homeruns;
			stats.Runs += (long) gameStatistic.Score.GetTotalTeamRuns(teamSide);
			stats.StolenBases += gameStatistic.GetBattingResult(teamSide).StolenBases;
			stats.Hits += gameStatistic.GetBattingResult(teamSide).Hits;
			stats.AtBats += gameStatistic.GetBattingResult(teamSide).AtBats;
			stats.Strikeouts += (long) gameStatistic.GetPitchingResult(teamSide).StrikeOuts;
			stats.Outs += (long) gameStatistic.GetPitchingResult(teamSide).Outs;
			stats.EarnedRuns += (long) gameStatistic.GetPitchingResult(teamSide).EarnedRuns;
			// Example: 10 wins and 20 losses give 10/30 = 0.333; with no decisions the ratio is 0.
			stats.WinPer = (stats.Wins + stats.Losses != 0) ? (double) stats.Wins / (double) (stats.Wins + stats.Losses) : 0.0f;
			// Example: 60 hits in 70 at-bats give 0.857. The guard is on Hits, so zero hits gives
			// 0 whatever AtBats is.
			stats.AVG = (stats.Hits != 0) ? (double) stats.Hits / (double) (stats.AtBats) : 0.0f;
			// With no outs recorded, any earned run makes ERA infinite, and none makes it 0.
			if (stats.Outs == 0)
			{
				stats.ERA = (0L < stats.EarnedRuns) ? double.PositiveInfinity : 0.0d;
			}
			else
			{
				// Outs divided by 3 gives innings, so this is earned runs per nine innings.
				// Example: 10 earned runs over 90 outs give 10/90*27 = 3.0.
				stats.ERA = (double)stats.EarnedRuns / (double)stats.Outs * 3.0d * 9.0d;
			}
			ManagerSingleton<GlobalData>.Instance.StartCoroutine(RecordStats(stats, user));
		}
		private static IEnumerator RecordStats(LeaderboardData stats, User user)
		{
			RecordStatsTask task = new RecordStatsTask((uint) user.Device, stats);
			while (task.Execute(Time.deltaTime) == Task.Status.Running)
			{
				yield return 0;
			}
			if (task.Status == Task.Status.Failed)
			{
				Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningServiceUnavailable);
			}
			task.Dispose();
			task = null;
		}
	}
}
