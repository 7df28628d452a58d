/*
 * Turns two integer skill ratings into an expected home win chance on an Elo-style logistic curve,
 * then UpdateSkillRatings moves both ratings toward the actual result, scaled by the run margin.
 */
using UnityEngine;

// Calculates team ratings.
public static class Ranking
{ 
	// Estimate home team's win chances
	public static float GetHomeTeamWinChance(int homeTeamSkillRating, int awayTeamSkillRating)
	{
		// The home side gets a 25-point bonus, so equal ratings of 1500 give 1 / (1 +
		// 10^(-25/400)), about 0.536.
		return 1 / (1 + Mathf.Pow(10, (awayTeamSkillRating - (homeTeamSkillRating + 25)) / 400f)); 
	}

	// Update the teams rating based on the last game results.
	// Algorithm = http://en.wikipedia.org/wiki/Elo_rating_system#Extension_to_multiplayer_games
	public static void UpdateSkillRatings(ref int homeTeamSkillRating, ref int awayTeamSkillRating, int homeTeamRuns, int awayTeamRuns, int kRating)
	{
		bool homeTeamWon = homeTeamRuns > awayTeamRuns;
		int winMargin = Mathf.Abs(homeTeamRuns - awayTeamRuns);
		float homeTeamWinChance = GetHomeTeamWinChance(homeTeamSkillRating, awayTeamSkillRating);
		// The cube root of the margin scales the change: a tie gives 0 and no change, while an
		// 8-run win doubles it.
		float newHomeTeamRatingDiff = kRating * Mathf.Pow(winMargin, 1 / 3f) * ((homeTeamWon ? 1 : 0) - homeTeamWinChance);
		int newHomeTeamSkillRating = Mathf.RoundToInt(homeTeamSkillRating + newHomeTeamRatingDiff);
		// This is the home change with its sign flipped, before each is rounded separately.
		float newAnyTeamRatingDiff = kRating * Mathf.Pow(winMargin, 1 / 3f) * ((homeTeamWon ? 0 : 1) - (1 - homeTeamWinChance));
		int newAwayTeamSkillRating = Mathf.RoundToInt(awayTeamSkillRating + newAnyTeamRatingDiff);
		homeTeamSkillRating = newHomeTeamSkillRating;
		awayTeamSkillRating = newAwayTeamSkillRating;
	}
}
