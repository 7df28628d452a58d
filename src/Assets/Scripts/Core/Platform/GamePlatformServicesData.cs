using System;
using UnityEngine;

internal class GamePlatformServicesData : ScriptableObject
{
	[Serializable]
	public class Achievement
	{
		public string Type = string.Empty;
		public string GCTestID = string.Empty;
		public string GCReleaseID = string.Empty;
		public string GPGSTestID = string.Empty;
		public string GPGSReleaseID = string.Empty;
		public string AGCTestID = string.Empty;
		public string AGCReleaseID = string.Empty;

		public string Description = string.Empty;
		public int Points;
		public int ProgressCounters;
		public int HardCurrencyReward;

		public string GetId(bool releaseId)
		{
#if ENABLE_GC || UNITY_EDITOR
			return releaseId ? GCReleaseID : GCTestID;
#elif ENABLE_GPGS
			return releaseId ? GPGSReleaseID : GPGSTestID;
#elif ENABLE_AGC
			return releaseId ? AGCReleaseID : AGCTestID;
#else
			return string.Empty;
#endif

		}
	};

	[Serializable]
	public class Leaderboard
	{
		public string Type = string.Empty;
		public string GCTestID = string.Empty;
		public string GCReleaseID = string.Empty;
		public string GPGSTestID = string.Empty;
		public string GPGSReleaseID = string.Empty;
		public string AGCTestID = string.Empty;
		public string AGCReleaseID = string.Empty;
		public string GetId(bool releaseId)
		{
#if ENABLE_GC || UNITY_EDITOR
			return releaseId ? GCReleaseID : GCTestID;
#elif ENABLE_GPGS
			return releaseId ? GPGSReleaseID : GPGSTestID;
#elif ENABLE_AGC
			return releaseId ? AGCReleaseID : AGCTestID;
#else
			return string.Empty;
#endif

		}
	}

	public Achievement[] Achievements = new Achievement[0];

	public Leaderboard[] Leaderboards = new Leaderboard[0];

	public Achievement GetAchievement(string type)
	{
		foreach (Achievement achievement in Achievements)
		{
			if (achievement.Type == type)
				return achievement;
		}
		return null;
	}

	public Achievement GetAchievementByKey(string key, bool releaseId)
	{
		foreach (Achievement achievement in Achievements)
		{
			if( achievement.GetId(releaseId) == key )
				return achievement;
		}
		return null;
	}
}
