using UnityEngine;

namespace Game
{
	/// <summary>
	/// The widgets of one team on a score panel of the HUD: its colour, its logo, its name and its runs.
	/// </summary>
	[System.Serializable]
	public class HUDScorePanelTeam
	{
		public UISprite BG;
		public UISprite icon;
		public UILabel name;
		public UILabel score;
	}
}
