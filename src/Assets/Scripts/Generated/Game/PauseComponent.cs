/*
 * Routes in-game input and ball game model events to the pause-menu flow. The Start button and
 * pause events open the pause menu, and the left bumper opens offense or defense substitution when
 * the lineup allows it. AI and forced pitcher or batter selections open substitution screens, and
 * a wipe that ends empty opens the in-game tutorial once. Handlers are attached in Enter and
 * detached in Leave. Every screen opens through PauseMenuFlowContextMgr with either a device or a
 * {device, player} pair as its argument.
 */
using UnityEngine;

namespace Game
{
    public class PauseComponent : GFContextLib.GFContextComponent
    {
        /// <summary>
        /// Only the key's presence in PlayerPrefs is checked; once it is written, the in-game
        /// tutorial is not opened again.
        /// </summary>
        private const string kIsTutorialInGameHasBeenSeenKey = "TutorialPagesInGameKey";

        //This flag will be set to true once there has been one confirmation of the selection on pitcher reveal screen.  Reset once new batters faced.
        bool _ignoreAIPitcherSelect;

        public PauseComponent()
            : base( new ActionTaskCount( 0, 0, 1, 1, 1, 1 ), 0 )
        {
        }


        /// <summary>
        /// Activates the focus controller before subscribing, and Leave deactivates it after
        /// unsubscribing. It also clears the AI pitcher latch for the new visit.
        /// </summary>
        protected override GFAsyncLib.GFAsyncTask Enter( uint aActionTask )
        {
            UIScreenViewMgr.Instance.FocusController.Activate();
            UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived += OnGenericInput;
            UIScreenViewMgr.Instance.FocusController.OnPause += OnPause;

            ManagerSingleton<BallGameModel>.Instance.OnNeedToForcePitcherSelect += OnNeedToForcePitcherSelect;
            ManagerSingleton<BallGameModel>.Instance.OnAiPitcherSelect += OnAiPitcherSelect;
            ManagerSingleton<BallGameModel>.Instance.OnAiBatterSelect += OnAiBatterSelect;
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.EnableScreenWipeCB += EnableScreenWipeCB;

            _ignoreAIPitcherSelect = false;

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Opens the tutorial the first time a wipe is turned off in the empty state outside demo
        /// mode. The key is written before the request so later wipes skip it. The tutorial is
        /// opened for UnityInputDevice1.
        /// </summary>
        public void EnableScreenWipeCB(bool aEnable, eWipeState aState, bool usingWipeForIntro)
        {
            if (aEnable == false && false == PlayerPrefs.HasKey(kIsTutorialInGameHasBeenSeenKey) && aState == eWipeState.Empty && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo )
            {
               PlayerPrefs.SetString( kIsTutorialInGameHasBeenSeenKey, "done" );
               ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition( (uint)PauseMenuContextType.Tutorial, 0, GameFramework.Device.UnityInputDevice1, true );
            }
        }

        /// <summary>
        /// Clears the latch on every play reset, whatever the two flags say.
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            _ignoreAIPitcherSelect = false;
        }

        /// <summary>
        /// A human defense gets the defense substitution screen with a null player, so the user
        /// picks. An AI defense is handed back to BallGameModel instead.
        /// </summary>
        private void OnNeedToForcePitcherSelect()
        {
            if(ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device != GameFramework.Device.Ai)
            {
                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)PauseMenuContextType.DefenseSubstitution, 0,
                    new object[] { ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device, null }, true);
            }
            else
            {
                ManagerSingleton<BallGameModel>.Instance.DispatchOnForceAIPitcherSelect();
            }
        }

        /// <summary>
        /// A null player means no substitution. Otherwise the offense substitution screen opens for
        /// the AI with that player.
        /// </summary>
        private void OnAiBatterSelect(PlayerData playerToUse)
        {
            if(playerToUse != null)
            {
                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)PauseMenuContextType.OffenseSubstitution, 0,
                    new object[] { GameFramework.Device.Ai, playerToUse }, true);
            }            
            
        }

        /// <summary>
        /// The latch lets only the first AI pitcher choice open a screen until the next play reset.
        /// </summary>
        private void OnAiPitcherSelect(PlayerData playerToUse)
        {
            if(playerToUse != null && _ignoreAIPitcherSelect == false)
            {
                _ignoreAIPitcherSelect = true;
                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition((uint)PauseMenuContextType.DefenseSubstitution, 0,
                    new object[] { GameFramework.Device.Ai, playerToUse }, true);
            }

        }

        protected override GFAsyncLib.GFAsyncTask Leave( uint aActionTask )
        {
            UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= OnGenericInput;
            UIScreenViewMgr.Instance.FocusController.OnPause -= OnPause;
            ManagerSingleton<BallGameModel>.Instance.OnNeedToForcePitcherSelect -= OnNeedToForcePitcherSelect;
            ManagerSingleton<BallGameModel>.Instance.OnAiPitcherSelect -= OnAiPitcherSelect;
            ManagerSingleton<BallGameModel>.Instance.OnAiBatterSelect -= OnAiBatterSelect;
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.EnableScreenWipeCB -= EnableScreenWipeCB;

            UIScreenViewMgr.Instance.FocusController.Deactivate();

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// While this context has focus, no pause menu covers the game, so SimulationManager's
        /// pause-menu flag is cleared. Unfocus sets it when another context covers this one.
        /// </summary>
        protected override GFAsyncLib.GFAsyncTask Focus( uint aActionTask )
        {
            base.Focus( aActionTask );

            ManagerSingleton<SimulationManager>.Instance.SetPauseMenu( false );

            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncLib.GFAsyncTask Unfocus( uint aActionTask )
        {
            base.Unfocus( aActionTask );

            ManagerSingleton<SimulationManager>.Instance.SetPauseMenu( true );

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Acts only when the event's pause flag is false and no new half-inning is being set up.
        /// HandlePauseRequest still filters the request.
        /// </summary>
        private void OnPause(bool pause, GameFramework.Device device)
        {
            if( pause == false )
            {
                if( false == ManagerSingleton<BallGameModel>.Instance.SetupNewHalfInning )
                    HandlePauseRequest( device );
            }
        }

        /// <summary>
        /// Handles only key-down presses, only while this context is focused or gaining focus, and
        /// only from the home or away user's device.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if( true == isDown 
                && Context.FocusStatus != GFContextLib.GFContextFocusStatus.eUnfocused
                && Context.FocusStatus != GFContextLib.GFContextFocusStatus.eUnfocusing )
            {
                GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
                var userHomeDevice = gameSetup.GetUser( TeamSide.Home ).Device;
                var userAwayDevice = gameSetup.GetUser( TeamSide.Away ).Device;
                var isAnyUserDevice = (device == userAwayDevice) || (device == userHomeDevice);

                if ( input == UIFocusController.GenericInputs.Start && isAnyUserDevice) 
                {
                    HandlePauseRequest( device );
                }
                else if( input == UIFocusController.GenericInputs.LeftBumper 
                    && isAnyUserDevice 
                    && ManagerSingleton<BallGameModel>.Instance.IsSubstitutionButtonPressAllowed )
                {
                    // Substitution path: the press is refused with an error sound when the timing
                    // is invalid or the lineup check fails.
                    bool needToPlaySound = false;
                    if( ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming )
                    {
                        bool inputIsFromDefense = false;
                        bool lineupIsValid = true;

                        // Defense substitution needs the current pitcher to have faced at least
                        // one batter. Offense substitution is refused when the batter's natural
                        // position is pitcher and the offense lineup has no available pitchers.
                        inputIsFromDefense = device == gameSetup.GetUserDefense().Device;
                        if( inputIsFromDefense )
                        {
                            if( !ManagerSingleton<BallGameModel>.Instance.CurrentPitcherHasFacedOneBatter )
                                lineupIsValid = false;
                        }
                        else
                        {
                            LineupCard lineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
                            Runner batter = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
                            bool currentBatterIsPitching = batter.GamePlayerData.PlayerData.NaturalPosition.IsPitcher();
                            if( currentBatterIsPitching && lineup.GetAvailablePitchers().Count == 0 )
                                lineupIsValid = false;
                        }

                        if( true == lineupIsValid )
                        {
                            // Blocks repeat presses and marks the pause menu as showing. The
                            // substitution screen then opens for the pressing device with no
                            // preset player.
                            ManagerSingleton<BallGameModel>.Instance.IsSubstitutionButtonPressAllowed = false;
                            ManagerSingleton<SimulationManager>.Instance.SetPauseMenu( true );
                            UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.ePause );
                            if( true == inputIsFromDefense )
                            {
                                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition( (uint)PauseMenuContextType.DefenseSubstitution, 0, new object[] { device, null }, true );
                            }
                            else
                            {
                                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition( (uint)PauseMenuContextType.OffenseSubstitution, 0, new object[] { device, null }, true );
                            }
                        }
                        else
                        {
                            needToPlaySound = true;
                        }
                    }
                    else
                    {
                        needToPlaySound = true;
                    }

                    if( needToPlaySound )
                    {
                        UISound.Play( UISound.SoundType.eError, UISound.SoundEvent.eGeneric );
                    }
                }
            }
        }

        /// <summary>
        /// IsPauseButtonPressAllowed acts as a latch: it is cleared before the request, so a second
        /// press through this path cannot open another pause menu while it stays false.
        /// </summary>
        private void HandlePauseRequest( GameFramework.Device device )
        {
            if( ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed )
            {
                ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = false;
                UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.ePause );
                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition( (uint)PauseMenuContextType.PauseMenu, 0, device, true );
            }
        }

    }
}
