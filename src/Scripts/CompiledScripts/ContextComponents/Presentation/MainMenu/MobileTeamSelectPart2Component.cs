/*
 * Runs the second mobile team-selection screen, where uniforms and game or season length are
 * chosen before play starts. InitScreen reads the previous mode context from the object array in
 * the context's user data; outside exhibition it also reads the chosen team from that array. It
 * then works out which team is the player's and which is the AI's, and sets up the view.
 * OnUICallback steps the exhibition inning count or the season length. On continue it writes the
 * result into GameSetup or the saved progress and moves to the in-game, calendar or bracket
 * context for that mode.
 */
using GFAsyncLib;

namespace Game
{
    public class MobileTeamSelectPart2Component : GFContextLib.GFContextComponent
    {
        // In-inning ranges
        protected const int _minInning = 1;
        protected const int _maxInning = 9;

        /// <summary>
        /// Read from index 1 of the user data array in InitScreen. Every length and continue branch
        /// depends on it.
        /// </summary>
        protected GameFlowContextMgr.ContextUid _prevContext;
        /// <summary>
        /// Playing users placed on each side for the view. In exhibition the side whose GameSetup
        /// user has the AI device gets Player2.
        /// </summary>
        protected PlayingUser _homeUser;
        protected PlayingUser _awayUser;
        protected eTeam _homeTeam;
        protected eTeam _awayTeam;

        /// <summary>
        /// _playerTeam is the human's team. _aiTeam is the opponent's team, or eTeam.None outside
        /// exhibition.
        /// </summary>
        protected eTeam _playerTeam;
        protected eTeam _aiTeam;

        // Screen Variables
        protected int _inningCount = GameSetup.kDefaultNbInnings;
        /// <summary>
        /// Exhibition lengths in innings, indexed by _mobileGameLenghtPage. _inningCount keeps
        /// GameSetup.kDefaultNbInnings until SetGameLength overwrites it, which InitScreen does in
        /// exhibition mode.
        /// </summary>
        protected readonly int[] kMobilePossibleInningCount = new int[3] { 3, 6, 9 };
        protected int _mobileGameLenghtPage;

        /// <summary>
        /// Index into eSeasonType, kept between 0 and eSeasonType.Count - 1.
        /// </summary>
        protected int _seasonLengthIndex;

        public MobileTeamSelectPart2Component()
             : base(new GFContextLib.GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
        }

        private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

        override protected GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            UIScreenFactory.MobileTeamSelectionPart2ViewInstance.OnUIScreenViewEvent += OnUICallback;
            InitScreen();

            return AsyncTaskMgr.DoneInstance;
        }

        override protected GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.MobileTeamSelectionPart2ViewInstance.OnUIScreenViewEvent -= OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }

        /**
         * Handle UI callbacks
         */
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eGameLengthIncreased:

                    // Exhibition length wraps around. From page 2 (9 innings) an increase gives 3,
                    // which equals the array length, so the page resets to 0 and 3 innings.
                    if (_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
                    {
                        // Get the next game length page
                        ++_mobileGameLenghtPage;
                        if (_mobileGameLenghtPage == kMobilePossibleInningCount.Length)
                            _mobileGameLenghtPage = 0;

                        SetGameLength();
                    }
                    else
                    {
                        // Any non-exhibition context comes here, standalone postseason included.
                        // Season length does not wrap: at the last type the increase is undone.
                        ++_seasonLengthIndex;
                        if (_seasonLengthIndex == (int)eSeasonType.Count)
                            --_seasonLengthIndex;
                        SetSeasonLength();
                    }

                    break;

                case UIEventID.eGameLengthDecreased:

                    if (_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
                    {
                        // Get the previous game length page
                        --_mobileGameLenghtPage;
                        // A decrease wraps too: from page 0 the page becomes -1 and jumps to page
                        // 2, which is 9 innings.
                        if (_mobileGameLenghtPage == -1)
                            _mobileGameLenghtPage = kMobilePossibleInningCount.Length - 1;

                        SetGameLength();
                    }
                    else
                    {
                        // At index 0 the decrease is undone, so the first season type stays
                        // selected.
                        --_seasonLengthIndex;
                        if (_seasonLengthIndex == -1)
                            ++_seasonLengthIndex;
                        SetSeasonLength();
                    }
                    break;

                case UIEventID.eNavBack:
                    {
                        ContextMgr.RequestContextBackTransition(0, 0, ((UIScreenView)obj).PrimaryDevice);
                        break;
                    }
                case UIEventID.eNavContinue:
                    {
                        GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
                        MobileTeamSelectionPart2View p2View = (MobileTeamSelectionPart2View)obj;

                        // Only the exhibition branch changes these locals, and rosterType is read
                        // from the user's options there.
                        int inningCount = GameSetup.kDefaultNbInnings;

                        eRosterType rosterType;

                        switch (_prevContext)
                        {
                            case GameFlowContextMgr.ContextUid.eExhibitionModeContext:

                                inningCount = _inningCount;
                                rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType;
                                // The AI side gets its uniform from _aiTeam's uniform data, at the
                                // position of that side. The human side gets the uniform picked on
                                // screen.
                                for (TeamSide side = TeamSide.Home; side < TeamSide.Count; ++side)
                                {
                                    if (gameSetup.GetUser(side).Device == GameFramework.Device.Ai)
                                    {
                                        gameSetup.SetUniform(side, eTeamExtension.GetUniformMenuData(_aiTeam, UIScreenFactory.MobileTeamSelectionPart2ViewInstance.MenuVariables.UniformsBank)[(int)side].Uniform);
                                    }
                                    else
                                    {
                                        gameSetup.SetUniform(side, UIScreenFactory.MobileTeamSelectionPart2ViewInstance.GetSelectedUniform().Uniform);
                                    }
                                }

                                // The inning count chosen with the length buttons (3, 6 or 9)
                                // becomes the game's length.
                                gameSetup.NbInnings = inningCount;
                                gameSetup.GameMode = eGameMode.Exhibition;

                                // Create the Game Information for selected days and time practice
                                gameSetup.SetDayTime(true);
                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);

                                // Context.UserData, the array this screen received, is forwarded
                                // unchanged.
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, 0, Context.UserData, true);


                                break;

                            case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                                // The season is set up only here, from the chosen length and the
                                // player's team, and is saved before the calendar opens.
                                GlobalData.Session.MainUser.GameProgress.Season.Setup((eSeasonType)_seasonLengthIndex, _playerTeam, GlobalData.Session.MainUser.Options.RosterType);
                                GlobalData.Session.MainUser.SaveGameProgressData();
                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eCalendarContext, 0, p2View.PrimaryDevice, true);
                                break;

                            case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                                // Nothing is set up here for standalone postseason. The progress
                                // is saved and the brackets open.
                                GlobalData.Session.MainUser.SaveGameProgressData();
                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
                                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eStandAlonePostSeasonBracketsContext, 0, p2View.PrimaryDevice, true);
                                break;
                        }
                        break;
                    }
            }
        }

        private void InitScreen()
        {
            // The array is expected to carry the previous context at index 1 and, outside
            // exhibition, the team at index 2.
            object[] cachedData = (object[])Context.UserData;
            _prevContext = (GameFlowContextMgr.ContextUid)(uint)cachedData[1];

            if (_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
            {
                _homeTeam = GlobalData.GameSetup.GetTeam(TeamSide.Home);
                _awayTeam = GlobalData.GameSetup.GetTeam(TeamSide.Away);
                // Whichever side GameSetup gives the AI device is shown as Player2, and the other
                // side as Player1. Example: with the AI at home, _homeUser is Player2, _awayUser
                // is Player1, and the player's team is the away team.
                _homeUser = GlobalData.GameSetup.GetUser(TeamSide.Home).Device == GameFramework.Device.Ai ? PlayingUser.Player2 : PlayingUser.Player1;
                _awayUser = GlobalData.GameSetup.GetUser(TeamSide.Away).Device == GameFramework.Device.Ai ? PlayingUser.Player2 : PlayingUser.Player1;

                _playerTeam = GlobalData.GameSetup.GetUser(TeamSide.Home).Device == GameFramework.Device.Ai ? _awayTeam : _homeTeam;
                _aiTeam = GlobalData.GameSetup.GetUser(TeamSide.Home).Device == GameFramework.Device.Ai ? _homeTeam : _awayTeam;
            }
            else
            {
                // Outside exhibition there is a single team, the one passed in. The away team is
                // eTeam.None, which also makes _aiTeam None.
                _homeTeam = (eTeam)cachedData[2];
                _awayTeam = eTeam.None;
                _homeUser = PlayingUser.Player1;
                _awayUser = PlayingUser.Player2;

                _playerTeam = _homeTeam;
                _aiTeam = _awayTeam;
            }

            TeamData player1TeamData = new TeamData(
                0,
                _playerTeam,
                ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_playerTeam),
                UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_playerTeam).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
                eTeamExtension.GetUniformMenuData(_playerTeam, UIScreenFactory.MobileTeamSelectionPart2ViewInstance.MenuVariables.UniformsBank),
                false);

            // With no AI team, as outside exhibition, the second slot is null.
            TeamData player2TeamData = _aiTeam == eTeam.None ? null : new TeamData(
                0,
                _aiTeam,
                ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_aiTeam),
                UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_aiTeam).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
                eTeamExtension.GetUniformMenuData(_aiTeam, UIScreenFactory.MobileTeamSelectionPart2ViewInstance.MenuVariables.UniformsBank),
                false);

            // The player name is always looked up for the first input device. The last argument
            // tells the view which side Player1 is on.
            UIScreenFactory.MobileTeamSelectionPart2ViewInstance.Setup
            (
                UILocalization.kTeamSelection,
                _prevContext,
                player1TeamData,
                GetPlayerName(GameFramework.Device.UnityInputDevice1, PlayingUser.Player1),
                player2TeamData,
                GetPlayerName(GameFramework.Device.Ai, PlayingUser.Player2),
                _homeUser == PlayingUser.Player1 ? TeamSide.Home : TeamSide.Away
            );

            if (_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
            {
                // Exhibition starts on the last page, which is 9 innings.
                _mobileGameLenghtPage = kMobilePossibleInningCount.Length - 1;
                SetGameLength();
            }
            else if (_prevContext == GameFlowContextMgr.ContextUid.eSeasonModeContext)
            {
                // Season mode starts from the season type already stored in progress. Standalone
                // postseason shows neither length.
                _seasonLengthIndex = (int)GlobalData.Session.MainUser.GameProgress.Season.SeasonType;
                SetSeasonLength();
            }

            SetTeamSide(_homeUser, TeamSide.Home);
            SetTeamSide(_awayUser, TeamSide.Away);
        }

        private string GetPlayerName(GameFramework.Device device, PlayingUser playingUser)
        {
            // Returns the CPU label for the AI device and the P1 label for any other device.
            return device == GameFramework.Device.Ai ? UILocalization.kCPUName : UILocalization.kP1;
        }

        private void SetTeamSide(PlayingUser playingUser, TeamSide side)
        {
            UIScreenFactory.MobileTeamSelectionPart2ViewInstance.SetTeamSide(playingUser, side);
        }

        private void SetGameLength()
        {
            // Also updates _inningCount, which the continue handler reads for an exhibition game.
            _inningCount = kMobilePossibleInningCount[_mobileGameLenghtPage];
            UIScreenFactory.MobileTeamSelectionPart2ViewInstance.SetGameLength(_inningCount, _mobileGameLenghtPage);
        }

        private void SetSeasonLength()
        {
            // The view gets the length for the current season type along with the index itself.
            UIScreenFactory.MobileTeamSelectionPart2ViewInstance.SetSeasonLength(SeasonTypeExt.GetLength((eSeasonType)_seasonLengthIndex, false), _seasonLengthIndex);
        }
    }
}
