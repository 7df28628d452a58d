namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Settings of the UI: whether the UI root has a focus controller, and the names and paths the views build.
	// </summary>
	// -----------------------------------------------------------------------
	public static class UIConfig
	{
		/// <summary>
		/// The UIRoot carries a UIFocusController that handles the focus and the inputs of the screens.
		/// </summary>
		public const bool HasUIFocusController = true;

		/// <summary>
		/// Resources folder of the screen prefabs loaded from the resources.
		/// </summary>
		public const string uiPrefabPath = "UI/Prefabs/";

		/// <summary>
		/// Sprite name of a team logo: prefix + team abbreviation + suffix.
		/// </summary>
		public const string TeamLogoPrefixPath = "TeamLogo_";
		/// <summary>
		/// The parts are joined with nothing between them, so the underscores must stay in these
		/// constants. For the abbreviation ABC, the small logo is "TeamLogo_ABC_Small".
		/// </summary>
		public const string TeamSmallLogoSuffixPath = "_Small";

		/// <summary>
		/// Prefix of the localization key telling how a locked uniform is unlocked (followed by the uniform name).
		/// </summary>
		public const string kLockableUniformPrefix = "LockedUniform_";
	}
}
