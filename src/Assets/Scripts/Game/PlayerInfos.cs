using UnityEngine;

namespace Game
{
	/// <summary>
	/// The HUD panel presenting the current batter or pitcher: his photo, name, position or batting order, and stats.
	/// </summary>
	[System.Serializable]
	public class PlayerInfos
	{
		public GameObject panel;
		public UITexture photo;
		public UISprite photoBG;
		public UISprite numberBG;
		public UILabel name;
		public UILabel position;
		public UILabel stats;
	}
}
