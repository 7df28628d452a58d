using UnityEngine;

namespace Game
{
	/// <summary>
	/// The row of one team on the HUD scoreboard shown between half innings: the team and its game totals.
	/// </summary>
	[System.Serializable]
	public class HUDScoreBoardRow
	{
		public UISprite LogoBG;
		public UISprite Logo;
		public UILabel Name;

		public UILabel Hits;
		public UILabel Errors;
		public UILabel AtBats;
		public UILabel Doubles;
		public UILabel Triples;
		public UILabel HomeRuns;
		public UILabel StolenBases;
		public UILabel Walks;
		public UILabel StrikeOuts;
	}
}
