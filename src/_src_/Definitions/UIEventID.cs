namespace Game
{
    //! Enumeration uis the different events recorded by the AM for the UI.
    public enum UIEventID : uint
    {
        /// <summary>
        /// Only the first member has an explicit value; the rest count up by one, so inserting a
        /// member shifts every later ID.
        /// </summary>
        eScreenEntered = 0,			// when a UIScreen enters (i.e. it has focus)
        eScreenLeft,				// when a UIScreen leaves (i.e. it loses focus)
        eScreenFocused,				// when a UIScreen gains focus from being in the background
        eScreenUnfocused,			// when a UIScreen loses focus without going to the background

        eItemSelection,				// when an item is selected.

        eNavBack,					// when back (canceling an operation, heading to the previous menu, etc)
        eNavContinue,				// when selecting an option to continue. This is the XYZ icon in Tiger and was the A button in Wii.
        ePlayerJoined,				// when a user joins (A button usually)
        eTeamSideSwapped,			// when user uses Left / Right to assign teams to joined players

        /// <summary>
        /// Values 9 and 10; increase comes first here, unlike the leaderboard filter pair below.
        /// </summary>
        eGameLengthIncreased,
        eGameLengthDecreased,
        ePlayerUnready,             // when player unsigns from glow
        eSubMenuItemSelection,      // for the new country flags screen. When an item in a sub list is selected. 
        eJumpMonth,                 // When user goes to previous & next month in the calendar screen.

        /// <summary>
        /// eMonthIncrease is 14 and eMonthDecrease 15, both after eJumpMonth at 13.
        /// </summary>
        eMonthIncrease,             // When the calendar goes up one month.
        eMonthDecrease,             // When the calendar goes down one month.

        eShowStandings,             // When the show standings button is pressed.
        eShowUniformPanel,          // When the player presses the info button.
        eRandomizeStandings,        // When the player presses the randomize button.
        eChangeLeague,              // When the player changes the league.

        /// <summary>
        /// Decreased is 20 and Increased 21, the reverse order of the game-length pair.
        /// </summary>
        eLeaderboardFilterTypeDecreased, // When change filter back, filter type changed on the leaderboard screen.
        eLeaderboardFilterTypeIncreased, // When change filter forward, filter type changed on the leaderboard screen.
        eLeaderboardSortingStats,        // When we sort the leaderboard with a different stat.
        eLeaderboardShowGamerCard,       // When a user goes to check the gamer card.

        eControlHardcore,           // When the player choose the mobile controlls
        eControlNatural,            // When the player choose the mobile controlls
        eRBIYouthProgram,           // When the player increases the RBI Youth Program
        eClassicInput,				// When the player chooses the Classic Input
        eTouchInput,				// When the player chooses the Touch Input
        
        eNextPage,                  // When in a CreditsControl, the player goes to the next page of the credit scroll.
        ePreviousPage,              // When in a CreditsControl, the player goes to the previous page of the credit scroll.

        /// <summary>
        /// The four eMobileOption entries take the values 31 to 34.
        /// </summary>
        eMobileOptionResume,        // When user selects resume in the pause menu.
        eMobileOptionSubstitution,  // When user selects substitution in the pause menu.
        eMobileOptionOptions,       // When user selects Options in the pause menu.
        eMobileOptionQuit,          // When user selects Quit in the pause menu.
        eMobileShowLeaderboards,    // When user wants to see the leaderboard for his account
        eShowLeaderboards,          // When user wants to see the leaderboard
        ePitcherPanelDisplay,       // When user presses the pitcher stats button.
        eStadiumIntroFinished,      // When the stadium intro has finished.
        eShowMarketPlace,           // When users clicks the marketplace button.
        /// <summary>
        /// eSwitchProfile is 40, the highest value; members appended after it keep earlier IDs
        /// unchanged.
        /// </summary>
        eSwitchProfile,             // When user switches name after logging back on.
    }
}
