/*
 * IsValid accepts only Pitcher, Batter and DoublePitcher, and rejects Unset and MaxType.
 */
using GFAsyncLib;
using GFContextLib;
using Game;

namespace Game
{
	public enum PlayerSubtitutionType
	{
		Unset = -1,
		Pitcher,
		Batter,
		DoublePitcher,
		MaxType
	}

	public static class PlayerSubtitutionTypeExt
	{
		public static bool IsValid(this PlayerSubtitutionType type)
		{
			return type >= PlayerSubtitutionType.Pitcher && type <= PlayerSubtitutionType.DoublePitcher;
		}
	}
}
