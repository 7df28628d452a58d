namespace Game
{
	//! Enumeration of the different screens
	public enum UIScreenID : uint
	{
		/// <summary>
		/// Only eDefaultMenu has an explicit value; the list ends at eUpsellScreen = 28, and
		/// inserting a screen renumbers all later ones.
		/// </summary>
		eDefaultMenu = 0,
		eDebugMenu,
		eInitialLoading,
		eStartMenu,
		eMainMenu,
		/// <summary>
		/// The (eNNN) tags are not the values: eLoading is 5.
		/// </summary>
		eLoading, //! Main (e003)
		eTeamSelection, //! Main (e004) PAUSE/EXHIBITION
		eHUD, //! (e006)
		eLoadingMenus,
		ePauseMenu, //! (e008)
		eOptions, //! (e009)
		ePlayerSubstitution, //! (e010
		eCalendar, //! (e012)
		eSeasonStanding, //! (e013)
		eLeaderboard, //! (e017)
		eControls,
        eMobileControlsChoice,//s mobile controlls choice list
        eMobileControlsDetails,//s mobile controlls details selection screen
		eMobileChooseControls,
		eCredits, //! (e014)
		eGenericPopup, //! (e018 & e021)
		eTrc,
        eNewsPaper,
        ePostSeason,
        eXbla,
        eMobileTeamSelectionPart1,
        eMobileTeamSelectionPart2,
        eLegalScreen, //! legal screen in mobile
        eUpsellScreen //! Upsell screen
	}
}
