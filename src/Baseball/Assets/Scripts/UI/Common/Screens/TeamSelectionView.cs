/*
 * Runs the pre-game team pick, where one or two players choose a team and a uniform. It links each
 * team button to its TeamData and keeps a state for each player: inactive, team navigation,
 * uniform navigation or ready. Back, select, generic and hover input go through handlers that move
 * those states and bind devices. Player 2 can be a human device or the AI, and once Player 1 is
 * ready, Player 1's device steers the CPU side. Input listeners only start when the intro
 * animation finishes, and the view only hides once the counted outro animations have finished.
 * Setup and every handler depend on _menuVariables, _panels and _stadium3dScene, which
 * ResolveAssets assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class TeamSelectionView : UIScreenView
    {

        #region Fields and Properties

        #region AnimationControllers
    
		/// <summary>
		/// Found by tag in ResolveAssets, which subscribes to its On3dSceneAnimationFinished event;
		/// Destroy unsubscribes and clears it.
		/// </summary>
		private MainMenu3dSceneVariables	_stadium3dScene;
		/// <summary>
		/// Number of outro completions CheckAnimationsOutCount waits for before the view really
		/// hides. Show resets it to 1, which is the front panel Outro only. OnSessionEnd raises it
		/// to 2, so the rings outro counts too.
		/// </summary>
		protected int 						_numberOfOutroAnimations = 1;
		/// <summary>
		/// Incremented by the Outro and RingsOutro completion branches and reset to 0 in Show.
		/// </summary>
		protected int 						_currentOutroAnimationCount;
        
		#endregion

        #region Variables

        /// <summary>
        /// Holds the screen's labels, cursors, buttons, particles and animation controllers. It is
        /// read from uiObject in ResolveAssets and nulled in Destroy.
        /// </summary>
        private TeamSelectionVariables _menuVariables;				public TeamSelectionVariables MenuVariables { get{ return _menuVariables; } }
        /// <summary>
        /// One entry per playing user, indexed by (int)PlayingUser, with Player1 at 0 and Player2
        /// at 1. Each entry holds the picked team, the uniform index and the device bound to that
        /// user. Reset refills the array.
        /// </summary>
        private TeamSelectionData[] _teams = new TeamSelectionData[2];
        /// <summary>
        /// Maps each scene button named "btn&lt;i&gt;" to teamsData[i]. SetTeamMenuDB builds it and
        /// Reset clears it; every lookup such as _teamInfos[source] needs the button to be a key
        /// here.
        /// </summary>
        private Dictionary<GameObject, TeamData> _teamInfos;
        /// <summary>
        /// Grouped team buttons handed to the focus controller as the focus group whenever a
        /// player's panel is in team navigation.
        /// </summary>
        private List<List<GameObject>> _teamNav;
        private List<List<GameObject>> _uniformNav;
        /// <summary>
        /// Same indexing as _teams. Most handlers branch on slot 0 being eReady, which means Player
        /// 1's device now drives the CPU side instead of Player 1's own pick.
        /// </summary>
        private TeamSelectionView.PlayerState[] _playerState;
        /// <summary>
        /// Created in ResolveAssets. TeamPanel[0] is the left (Player 1) panel and TeamPanel[1] the
        /// right (Player 2) panel. A panel's state can differ from _playerState: a ready player's
        /// panel is kept in eTeamNav.
        /// </summary>
        private TeamUniformPanels _panels;
		/// <summary>
		/// Set by SetTeamSide when a user becomes Home. It tells the uniform menus whether the user
		/// they dress is the home side.
		/// </summary>
		private PlayingUser _homeTeam;

        private UIButtonPrompts promptsBar;
        /// <summary>
        /// Public flag read by Hide to start the delayed front panel outro. A ready intro finishing
        /// while it is true also starts that outro.
        /// </summary>
        public bool BothPlayersReady = false;

        /// <summary>
        /// Selects a cursor sprite in GetPlayerCursor; eNoCursor has no sprite and maps to null.
        /// </summary>
        private enum CursorType : int
        {
            eNoCursor = -1,
            eP1 = 0,
            eP2,
            eCPU,
            eGenericCursor,
        }
        /// <summary>
        /// eInactive means no device is bound. eTeamNav and eUniformNav mean the player's focus is
        /// on the team grid or on the uniform menu. eReady means the pick is confirmed.
        /// </summary>
        public enum PlayerState : int
        {
            eInactive = -1,
            eTeamNav = 0,
            eUniformNav,
            eReady,
        }

        #endregion

        #region Constants
        /// <summary>
        /// Color value placed inside NGUI's [..]...[-] color markup around the innings number in
        /// SetGameLength.
        /// </summary>
        private const string kInningColor = "ffd61d";
        /// <summary>
        /// Team that gets focus when Player 1 starts navigating with no team chosen yet; Player 2
        /// and the CPU use kDefaultP2Team instead.
        /// </summary>
        private const eTeam kDefaultP1Team = eTeam.Boston;
        private const eTeam kDefaultP2Team = eTeam.StLouis;
        /// <summary>
        /// Game-flow context passed to Setup. It decides the length controls, whether uniforms can
        /// be edited, and how wide the random team range is.
        /// </summary>
        private GameFlowContextMgr.ContextUid _screenState;
        /// <summary>
        /// True in every context except exhibition. Then only the generic cursor is used, Player 2
        /// cannot join, home/away swapping is off, and selects are only forwarded for Player 1.
        /// </summary>
        private bool _soloNavigation = false;

        /// <summary>
        /// Added once to the team panels' local Y position when ResolveAssets creates them.
        /// </summary>
        private float kTeamPanelYPositionIncrement = 40f;
        /// <summary>
        /// Alpha of the mobile CPU ready button: low while a human is navigating
        /// (ActivateNavigation), high once navigation is deactivated.
        /// </summary>
        private float kLowAlpha = 0.5f;
        private float kHighAlpha = 1.0f;

        #endregion

        /// <summary>
        /// Each side's flag is set when SetPlayerReadyFlag starts an animated ready change and
        /// cleared when that side's ready intro or outro finishes. OnBackInput ignores that side's
        /// device while its flag is true.
        /// </summary>
        public bool RightReadyPanelAnimation = false;
        public bool LeftReadyPanelAnimation = false;
		/// <summary>
		/// When true, DelayHide starts the outro without its one-second wait.
		/// </summary>
		public bool NeedToQuit = false;

        #region Constructor(s)
		
		/// <summary>
		/// Added under the front panel in ResolveAssets and started inactive. While IsMenuShowed is
		/// true, the back, select and generic handlers drop all input.
		/// </summary>
		private MobileUniformMenu _mobileUniformMenu;

        public TeamSelectionView(UIScreenID uiScreenId, Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        { }
        #endregion

        #region UIScreenView override
        /// <summary>
        /// Starts the three intro animations. Input and focus stay off until the front panel Intro
        /// completes in OnAnimationFinished. If a controller is missing, PlayScreenAnimation
        /// reports completion at once, so setup still happens.
        /// </summary>
        public override void Show()
        {
            base.Show();
            SetCommonBackgroundVisibility(true, "UIBackgroundLayer");

            PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.FrontPanel, TeamSelectionVariables.eAnimationList.Intro);
            PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.LeftPanel, TeamSelectionVariables.eAnimationList.LeftPanelIntro);
            PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.RightPanel, TeamSelectionVariables.eAnimationList.RightPanelIntro);
            // Resets outro counting for this showing: only the front panel Outro is awaited unless
            // OnSessionEnd raises the count before Hide.
            _numberOfOutroAnimations = 1;
            _currentOutroAnimationCount = 0;

            OnEntered();
        }

        /// <summary>
        /// Removes input and clears focus right away but does not hide the view. base.Hide runs
        /// later in CheckAnimationsOutCount, once the counted outros have finished.
        /// </summary>
        public override void Hide()
        {
            RemoveInputGenericListener();
            RemoveInputBackListener();
            RemoveInputSelectListener();
            // The counter covers both playing users, 0 and 1; a user with no valid device keeps
            // its focus untouched.
            for (int i = 0; i < 2; ++i)
            {
                Device playingUserDevice = GetPlayingUserDevice((PlayingUser)i);
                if (playingUserDevice.IsValid())
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocus(null, playingUserDevice, true); 
                    UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(playingUserDevice);
                }
            }
            UIScreenViewMgr.Instance.FocusController.Deactivate();

            // The front panel outro is scheduled here only when both players are ready.
            if (BothPlayersReady)
            {
                GlobalData.Instance.StartCoroutine(DelayHide());
            }

            // After a session end the rings outro is also played, and its completion supplies the
            // second outro count.
            if (_numberOfOutroAnimations == 2)
            {
                PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsOutro);
            }
        }
		
		/// <summary>
		/// Started on GlobalData's coroutine runner. The one-second wait applies only in exhibition
		/// and when not quitting. The null check skips the outro if Destroy has cleared
		/// _menuVariables during the wait.
		/// </summary>
		private IEnumerator DelayHide()
        {
            // timings specific to some animations
            if (!_soloNavigation && !NeedToQuit) 
                yield return new WaitForSeconds(1f);

			if(_menuVariables != null)
				PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.FrontPanel, TeamSelectionVariables.eAnimationList.Outro);
		}
		#endregion

        #region Event Handlers
		
		/// <summary>
		/// Casts both enums to indexes: the controller type picks an entry of AnimationController
		/// and the clip value is passed to PlayAnimation. A missing or null controller calls
		/// OnAnimationFinished directly, so chains like LeftPanelIntro to LeftPanelIdle still
		/// advance with no animation. Needs _menuVariables to be set.
		/// </summary>
		private void PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType controllerType, TeamSelectionVariables.eAnimationList animationType)
		{
			int controllerIndex = (int)controllerType;
			int animationIndex = (int)animationType;
			
			if(_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerIndex && _menuVariables.AnimationController[controllerIndex] != null)
				PlayAnimation(_menuVariables.AnimationController[controllerIndex], animationIndex);
			else OnAnimationFinished(animationType);
		}
		
		/// <summary>
		/// Plays nothing itself: it passes the clip straight to On3dSceneAnimationFinished, so
		/// RingsOutro counts toward the outro total at once.
		/// </summary>
		public void PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList animationType)
		{
				On3dSceneAnimationFinished(animationType);
		}
		
		/// <summary>
		/// Completion handler for screen clips. Each finished clip starts the next one, for example
		/// intro or ready clips go to the side's idle clip. Ready clips also clear the side's
		/// animation flag, so that side accepts back input again.
		/// </summary>
		private void OnAnimationFinished(TeamSelectionVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case TeamSelectionVariables.eAnimationList.Intro:
					{
						// Listeners and focus are enabled only here, after the front panel intro
						// finishes, so input during the intro is never seen.
						AddInputGenericListener(OnGenericInput);
                    	AddInputBackListener(OnBackInput);
						AddInputSelectListener(OnSelectInput);
						
						UIScreenViewMgr.Instance.FocusController.Activate();
					}break;
				case TeamSelectionVariables.eAnimationList.Outro:
					{
						// Returns the front panel to its Initial clip and counts one outro; hiding
						// happens when the count reaches _numberOfOutroAnimations.
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.FrontPanel, TeamSelectionVariables.eAnimationList.Initial);
						_currentOutroAnimationCount++;
                    	CheckAnimationsOutCount();
					}break;
				case TeamSelectionVariables.eAnimationList.LeftPanelReadyOutro:
					{
						// After the ready outro, the panel's ready flag is cleared without
						// animation so it stays off.
						_panels.TeamPanel[0].SetReadyFlag(false, false);
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.LeftPanel, TeamSelectionVariables.eAnimationList.LeftPanelIdle);
						LeftReadyPanelAnimation = false;
					}break;
				case TeamSelectionVariables.eAnimationList.LeftPanelReadyIntro:
					{
						// If both players are ready when this side's ready intro ends, the screen
						// outro starts here.
						if(BothPlayersReady) PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.FrontPanel, TeamSelectionVariables.eAnimationList.Outro);
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.LeftPanel, TeamSelectionVariables.eAnimationList.LeftPanelIdle);
						LeftReadyPanelAnimation = false;
					}break;
				case TeamSelectionVariables.eAnimationList.LeftPanelIntro:
					{
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.LeftPanel, TeamSelectionVariables.eAnimationList.LeftPanelIdle);
					}break;
				case TeamSelectionVariables.eAnimationList.RightPanelReadyOutro:
					{
						_panels.TeamPanel[1].SetReadyFlag(false, false);
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.RightPanel, TeamSelectionVariables.eAnimationList.RightPanelIdle);
						RightReadyPanelAnimation = false;
					}break;
				case TeamSelectionVariables.eAnimationList.RightPanelReadyIntro:
					{
						if(BothPlayersReady) PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.FrontPanel, TeamSelectionVariables.eAnimationList.Outro);
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.RightPanel, TeamSelectionVariables.eAnimationList.RightPanelIdle);
						RightReadyPanelAnimation = false;
					}break;
				case TeamSelectionVariables.eAnimationList.RightPanelIntro:
					{
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.RightPanel, TeamSelectionVariables.eAnimationList.RightPanelIdle);
					}break;
				
				// Ends the swap effect started by Action1 in OnGenericInput: both flares go to
				// FlareOff and every blue streak is disabled again.
				case TeamSelectionVariables.eAnimationList.SwapHomeAwayFlare:
					{
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.LeftSwapHomeAway, TeamSelectionVariables.eAnimationList.SwapHomeAwayFlareOff);
						PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.RightSwapHomeAway, TeamSelectionVariables.eAnimationList.SwapHomeAwayFlareOff);
						for(int i = 0; i < _menuVariables.BlueStreaks.Length; i++ )
							_menuVariables.BlueStreaks[i].enabled = false;
					}break;
			} 
		}

        /// <summary>
        /// Acts on press only, for a bound user, and only while that user's side has no ready
        /// animation running. If Player 1 is ready and Player 2 is the AI, the press is redirected
        /// to the CPU side, so Player 1 first undoes the CPU's progress. Example: with P1 ready and
        /// the CPU browsing, back unreadies P1, clears the CPU and gives navigation back to P1.
        /// </summary>
        private void OnBackInput(bool isDown, Device device)
        {
            if (_mobileUniformMenu.IsMenuShowed)
                return;

            PlayingUser playingUser = GetPlayingUserFromDevice(device);
			Device inputDevice = device;
			if (playingUser.IsValid())
            {
                if ((device == GetPlayingUserDevice(PlayingUser.Player1) && LeftReadyPanelAnimation == false) || (device == GetPlayingUserDevice(PlayingUser.Player2) && RightReadyPanelAnimation == false))
                {
                    if (isDown)
                    {
                        // For the CPU redirect the right panel's state is used instead. A ready
                        // user's panel stays eTeamNav, so a ready CPU falls into the
                        // team-navigation branch.
                        PlayerState state = _playerState[(int)playingUser];
	                    if(_playerState[0] == PlayerState.eReady && GetPlayingUserDevice(PlayingUser.Player2) == Device.Ai)
	                    {
							playingUser = PlayingUser.Player2;
							state = _panels.TeamPanel[(int)playingUser].GetPanelState();
							inputDevice = Device.Ai;
						}
                        switch (state)
                        {
                            case PlayerState.eInactive:
                                break;
							case PlayerState.eUniformNav:
								{
									// Passes the press on as a back input; HandleUniformInputs
									// picks the sound and, for a human Player 2, toggles between
									// uniform and team navigation.
									HandleUniformInputs(device, true);
								}break;
                            case PlayerState.eTeamNav:
								{
									// Player 1 backing out of team navigation leaves the screen.
									if((int)playingUser == 0)
									{
										OnBackSelected();
									}
									else if(inputDevice == Device.Ai)
                                	{
	                                    //for resetting the game to player 1 template in Solo Mode
										SetPlayerReadyFlag(PlayingUser.Player1, device, false, true);
	                                    // Making the CPU inactive also nulls its team and unbinds
	                                    // its device; Player 1's team navigation is then restarted
	                                    // on Player 1's device.
	                                    SetPlayerState(PlayingUser.Player2, PlayerState.eInactive, Device.Ai);

										//grab the focus back
                                    	Device player1Device = GetPlayingUserDevice(PlayingUser.Player1);
										{
											DeactivateNavigation(player1Device);
											SetPlayerState(PlayingUser.Player1, PlayerState.eTeamNav, player1Device);
										}
	                                    SetPlayerCursorVisibility(CursorType.eCPU, false);
										SetGlowVisibility(false, 1);
										_panels.TeamPanel[1].ResetDescription();
	                                    DispatchEvent(UIEventID.ePlayerUnready, PlayingUser.Player1);
									}
									else
									{
										//unready player2
										UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eGeneric);
										// A human Player 2 backing out of team navigation becomes
										// inactive, which unbinds its device.
										SetPlayerState(PlayingUser.Player2, PlayerState.eInactive, device);
										SetPlayerCursorVisibility(CursorType.eP2, false);

										// If Player 1 has already readied, the CPU takes the right
										// side at once and is driven by Player 1's device.
										if(_playerState[0] == PlayerState.eReady)
										{
											//going from multi to solo
											SetPlayerState(PlayingUser.Player2, PlayerState.eTeamNav, Device.Ai);
											SetPlayerCursorVisibility(CursorType.eCPU, true);
										}
										else
										{
											SetGlowVisibility(false, 1);
											_panels.TeamPanel[1].ResetDescription();
										}

										// Brings back the join prompt and the CPU name on the
										// right side.
										SetGamerTag(2, UILocalization.P2Join, true);
										SetPlayerName(playingUser, UILocalization.kCPUName, Device.Ai);
									}
								}break;
                            case PlayerState.eReady:
                            {
								// The user is unreadied: its state goes back to team navigation
								// before the ready flag is cleared with its outro animation.
								_playerState[(int)playingUser] = PlayerState.eTeamNav;
                                SetPlayerReadyFlag(playingUser, device, false, true);

								// With a human Player 2 only this user's navigation restarts. With
								// the CPU, Player 2 is cleared, its panel is put back in team mode
								// and Player 1's device regains navigation.
								if(GetPlayingUserDevice(PlayingUser.Player2) != Device.Ai)
								{
									SetPlayerState(playingUser, TeamSelectionView.PlayerState.eTeamNav, device);	
								}
								else
								{				
                                    SetPlayerState(PlayingUser.Player2, PlayerState.eInactive, Device.Ai);
                                    _panels.TeamPanel[(int)PlayingUser.Player2].SetPanelState(PlayerState.eTeamNav);

									Device player1Device = GetPlayingUserDevice(PlayingUser.Player1);
									DeactivateNavigation(player1Device);
									SetPlayerState(PlayingUser.Player1, TeamSelectionView.PlayerState.eTeamNav, player1Device);
								}

                                // Focus returns to the button of the team this user had picked.
                                UIScreenViewMgr.Instance.FocusController.SetFocus(GetButtonFromTeam(_teams[(int)playingUser].TeamData.Team), device, true);
                                if ((int)playingUser == 0)
                                    SetPlayerCursorVisibility(CursorType.eCPU, false);

                                UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
                                DispatchEvent(UIEventID.ePlayerUnready, playingUser);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts on release only. When Player 1 is ready and Player 2 is the AI, Player 1's select
        /// confirms the CPU's current team. Otherwise it confirms the selecting user's own team.
        /// Either way the team's button goes to OnTeamSelect.
        /// </summary>
        public void OnSelectInput(bool isDown, Device device)
        {
            if (_mobileUniformMenu.IsMenuShowed)
                return;

            if (!isDown)
            {
                PlayingUser playingUser = GetPlayingUserFromDevice(device);
                if (!playingUser.IsValid())
                    return;
                
				//deal with changing UI Focus from ready 1P to not Ready 2P
				TeamSelectionData teamData = _playerState[(int)playingUser] == PlayerState.eReady && GetPlayingUserDevice(PlayingUser.Player2) == Device.Ai ? _teams[(int)PlayingUser.Player2] : _teams[(int)playingUser];
				TeamData newTeam = teamData.TeamData;

                GameObject teamSelected = GetButtonFromTeam(newTeam.Team);
				OnTeamSelect(teamSelected, device);
            }
        }

		/// <summary>
		/// Subscribed to the session's end in ResolveAssets. A following Hide then waits for the
		/// rings outro as well, until the next Show resets the count.
		/// </summary>
		public void OnSessionEnd()
		{
			_numberOfOutroAnimations = 2;
		}

        /// <summary>
        /// On press: Start lets another device join as Player 2, Action1 from Player 1 swaps
        /// home/away, Action2 toggles uniform editing, and the bumpers shorten or lengthen the game
        /// outside online mode. On release only the bumper prompts are un-pressed.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
        {
            if (_mobileUniformMenu.IsMenuShowed)
                return;

            if (isDown)
            {
				Device player1Device = GetPlayingUserDevice(PlayingUser.Player1);
				Device player2Device = GetPlayingUserDevice(PlayingUser.Player2);
				PlayerState	player1State = _playerState[(int)PlayingUser.Player1];
				PlayerState	player2State = _playerState[(int)PlayingUser.Player2];
				
				switch(input)
                {
                    case UIFocusController.GenericInputs.Start:
                    {
                        // Joining needs exhibition mode and a device other than Player 1's. It
                        // works only while Player 2 is unbound or the CPU, so a human replaces the
                        // CPU.
                        if (!_soloNavigation && device != player1Device)
                        {
                            if (player2Device == Device.Ai || player2Device == Device.Invalid)
                            {
                                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                                SetPlayerState(PlayingUser.Player2, PlayerState.eTeamNav, device);
                                DispatchEvent(UIEventID.ePlayerJoined, this);
                                SetPlayerCursorVisibility(CursorType.eP2, true);
                                SetPlayerCursorVisibility(CursorType.eCPU, false);

								// If Player 1 was steering the CPU after readying, that navigation
								// stops because the human now owns the right side.
								if(player1State == PlayerState.eReady)
								{
		                            DeactivateNavigation(player1Device);
								}
								SetGlowVisibility(true, 1);
                            }
                        }
                    }break;
                    case UIFocusController.GenericInputs.Action1:
                    {
						if(!_soloNavigation && device == player1Device)
						{
							DispatchEvent(UIEventID.eTeamSideSwapped, this);
							PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.LeftSwapHomeAway, TeamSelectionVariables.eAnimationList.SwapHomeAwayFlare);
							PlayScreenAnimation(TeamSelectionVariables.eAnimationControllerType.RightSwapHomeAway, TeamSelectionVariables.eAnimationList.SwapHomeAwayFlare);
							for(int i = 0; i < _menuVariables.BlueStreaks.Length; i++ )
								_menuVariables.BlueStreaks[i].enabled = true;
						}
					}break;
					case UIFocusController.GenericInputs.Action2:
					{
                        HandleUniformInputs(device, false);
					}break;
					
                    case UIFocusController.GenericInputs.LeftBumper:
                    {
						if(_screenState != GameFlowContextMgr.ContextUid.eOnlineModeContext && 
                            (device == player1Device || device == player2Device))
						{
							// Sends a press to the prompt button so it shows pressed; the release
							// branch below sends the matching unpress.
							UICamera.Notify(_menuVariables.LbPrompt, "OnPress", true);
							DispatchEvent(UIEventID.eGameLengthDecreased, this);
						}
					}break;
					case UIFocusController.GenericInputs.RightBumper:
                    {
                        if (_screenState != GameFlowContextMgr.ContextUid.eOnlineModeContext &&
                            (device == player1Device || device == player2Device))
						{
							UICamera.Notify(_menuVariables.RbPrompt, "OnPress", true);
							DispatchEvent(UIEventID.eGameLengthIncreased, this);
						}
					}break;
                }
            }
            else
            {
                if(input == UIFocusController.GenericInputs.LeftBumper && _screenState != GameFlowContextMgr.ContextUid.eOnlineModeContext)
	                UICamera.Notify(_menuVariables.LbPrompt, "OnPress", false);
				
				else if(input == UIFocusController.GenericInputs.RightBumper && _screenState != GameFlowContextMgr.ContextUid.eOnlineModeContext)
					UICamera.Notify(_menuVariables.RbPrompt, "OnPress", false);
            }
        }
		
		/// <summary>
		/// Uniform editing is off in season and post-season contexts. A uniform counts as locked
		/// when the team is random, locked or all-star, or its selected uniform is locked; a locked
		/// uniform plays the error sound. Player 1 opens the mobile uniform menu, and a human
		/// Player 2 toggles its panel between team and uniform navigation.
		/// </summary>
		private void HandleUniformInputs(Device device, bool backInput)
		{
			if(_screenState != GameFlowContextMgr.ContextUid.eSeasonModeContext && _screenState != GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext)
            {
				Device player1Device = GetPlayingUserDevice(PlayingUser.Player1);
				Device player2Device = GetPlayingUserDevice(PlayingUser.Player2);
				PlayerState	player1State = _playerState[(int)PlayingUser.Player1];
				PlayerState	player2State = _playerState[(int)PlayingUser.Player2];
				
				if(device == player1Device)
                {
					if(player1State == PlayerState.eReady)
					{
						TeamSelectionData player2PickedTeam = _teams[(int)PlayingUser.Player2];
						TeamData teamPicked2 = player2PickedTeam.TeamData;

						// The conditional chain equals an OR of the four flags, and UniformsData
						// is only indexed when the first three are false, so random and all-star
						// teams never reach that index.
						bool isUniformLocked = teamPicked2.IsRandom ? true : (teamPicked2.IsLocked ? true : teamPicked2.IsAllStar ? true : teamPicked2.UniformsData[player2PickedTeam.UniformSelectedIndex].IsLocked);

						if(isUniformLocked == false && player2Device == Device.Ai)
						{
						}
						else 
						{
							UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric);
						}
					}
					else
					{	//single navigation mode.
						TeamSelectionData player1PickedTeam = _teams[(int)PlayingUser.Player1];
						TeamData teamPicked1 = player1PickedTeam.TeamData;

						bool isUniformLocked = teamPicked1.IsRandom ? true : (teamPicked1.IsLocked ? true : teamPicked1.IsAllStar ? true : teamPicked1.UniformsData[player1PickedTeam.UniformSelectedIndex].IsLocked);
						
						if(isUniformLocked == false)
						{
							OnShowUniformMenu(false);
							// The hidden objects go inactive first. The menu opens for Home when
							// Player 1 is the home team, otherwise for Away.
							_mobileUniformMenu.Show(_homeTeam == player1PickedTeam.PlayingUser ? TeamSide.Home : TeamSide.Away, player1PickedTeam.TeamData.Team, eUniformType.None);
						}
						else 
						{
							UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric);
						}					
					}
					
				}
				//no current way to get team and uniform in current state // no ability to change players uniform directly
				else if(device == player2Device && player2Device != Device.Ai)
				{
					TeamSelectionData player2PickedTeam = _teams[(int)PlayingUser.Player2];
					TeamData teamPicked2 = player2PickedTeam.TeamData;

					//single navigation mode.
					bool isUniformLocked = teamPicked2.IsRandom ? true : (teamPicked2.IsLocked ? true : teamPicked2.IsAllStar ? true : teamPicked2.UniformsData[player2PickedTeam.UniformSelectedIndex].IsLocked || player2State == PlayerState.eReady);

					if(isUniformLocked == false)
					{
						PlayerState player2Panel = _panels.TeamPanel[(int)PlayingUser.Player2].GetPanelState();
						// A panel in team navigation switches to uniform navigation; any other
						// panel state switches back to team navigation.
						PlayerState swapToPanel = player2Panel == PlayerState.eTeamNav ? PlayerState.eUniformNav : PlayerState.eTeamNav;
						
						UISound.Play(backInput ? UISound.SoundType.eBack : UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
						SetPlayerState(PlayingUser.Player2, swapToPanel, player2Device);
					}
					else
					{
						UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric);
					}
				}
			}
		}

		/// <summary>
		/// Focus callback hooked on every team button. It stores the hovered team for the user it
		/// resolves to: Player 1 while navigating, the CPU side while Player 1 is ready, or Player
		/// 2. It then moves that user's cursor and fills the panel description. For Player 1 and
		/// the CPU, hovering the random entry draws a random team at once.
		/// </summary>
		private void OnTeamHover(GameObject source, Device device)
		{	
			TeamPanel panel = null;
			CursorType cursor = CursorType.eNoCursor;
			
			PlayingUser playingUser = GetPlayingUserFromDevice(device);
			if(playingUser == PlayingUser.Player1)
			{
				if(_playerState[(int)playingUser] == PlayerState.eTeamNav || _playerState[(int)playingUser] == PlayerState.eUniformNav)
				{
					panel = _panels.TeamPanel[(int)PlayingUser.Player1];
					cursor = CursorType.eP1;
					
					//set mobile uniform renderer data, 
					TeamData team1 = _teams[0].TeamData;
					// True when the hovered team has the same name as Player 1's current team; the
					// uniform preview is then left as it is.
					bool same = team1 != null && (team1.TeamName == _teamInfos[source].TeamName) ? true : false;
						
					
					_teams[(int)PlayingUser.Player1].TeamData = _teamInfos[source];
					
					if(_teamInfos[source].IsRandom)
					{
                    	RandomizeTeam(device);
						return;
					}
					else
					{
						// A newly hovered team resets the mobile uniform preview to its first
						// uniform.
						if(!same)
						_menuVariables.MobileUniformSelectionButton.GetComponent<UIUniformRenderer>().SetData(_teams[(int)PlayingUser.Player1].TeamData.UniformsData[0]);	
					}
						
				}
				else if (_playerState[(int)playingUser] == PlayerState.eReady)
				{
					panel = _panels.TeamPanel[(int)PlayingUser.Player2];
					cursor = CursorType.eCPU;
					_teams[(int)PlayingUser.Player2].TeamData = _teamInfos[source];
						
					if(_teamInfos[source].IsRandom)
					{
                    	RandomizeTeam(device);
						return;
					}
				}
			}
			else if(playingUser == PlayingUser.Player2)
			{
				panel = _panels.TeamPanel[(int)PlayingUser.Player2];
				cursor = CursorType.eP2;
				_teams[(int)PlayingUser.Player2].TeamData = _teamInfos[source];
			}
				
		// Player 2 hovering the random entry reaches this branch, which shows the random entry
		// with the online 3D logo.
		if(_teamInfos[source].IsRandom)
		{
			panel.SetDescription(_teamInfos[source], _menuVariables.Online3dLogo);
			SetPlayerCursorPosition(cursor, source);
		}
		else
		{
			// When none of the branches above chose a panel, for example Player 1 while inactive,
			// nothing is updated.
			if (source != null && panel!= null)//deal with online exh random.
			{
				panel.SetDescription(_teamInfos[source]);
				SetPlayerCursorPosition(cursor, source);
			}
		}
    }

        /// <summary>
        /// The random entry redraws a team. In exhibition an unlocked pick readies Player 1; if
        /// Player 2 is unbound or the CPU, the CPU then browses with Player 1's device. While
        /// Player 1 is ready with the CPU, select readies the CPU's team. A human Player 2 readies
        /// on its own device. In solo contexts only Player 1's select is forwarded, without ready
        /// flags. OnItemSelected always gets the locked flag of the confirmed team.
        /// </summary>
        private void OnTeamSelect(GameObject source, Device device)
        {
            if (_teamInfos[source].IsRandom)
            {
                RandomizeTeam(device);
            }
            else
            {
                PlayingUser playingUser = GetPlayingUserFromDevice(device);
                if (playingUser.IsValid())
                {
                    TeamSelectionData playerSelectedTeam = _teams[(int)playingUser];
                    TeamData team = playerSelectedTeam.TeamData;

                    if (!_soloNavigation)
                    {
                        if (playingUser == PlayingUser.Player1)
                        {
							if(_playerState[(int)playingUser] == PlayerState.eReady && GetPlayingUserDevice(PlayingUser.Player2) == Device.Ai)
							{
								TeamSelectionData localTeam2PickedTeam = _teams[(int)PlayingUser.Player2];
								TeamData localTeam2 = localTeam2PickedTeam.TeamData;
								
								bool teamlocked = localTeam2.IsLocked;
								
                                if (!teamlocked)
                                {
                                    //Send Player2 device an ID of Device.Ai
                                    SetPlayerReadyFlag(PlayingUser.Player2, Device.Ai, true, true);
                                    // With both sides set, Player 1's device stops steering the
                                    // CPU cursor.
                                    DeactivateNavigation(device);
                                }
								OnItemSelected(localTeam2PickedTeam, device, teamlocked);
							}
							else if (_playerState[(int)playingUser] != PlayerState.eReady)
							{
								bool locked = team.IsLocked;
								if(!locked)
								{
									SetPlayerReadyFlag(playingUser, device, true, true);
									DeactivateNavigation(device);

									Device player2Device = GetPlayingUserDevice(PlayingUser.Player2);
									// The CPU takes the right side in team navigation;
									// ActivateNavigation maps Device.Ai to Player 1's device for
									// focus.
									if(player2Device == Device.Ai || player2Device == Device.Invalid)
									{
										SetPlayerState(PlayingUser.Player2, PlayerState.eTeamNav, Device.Ai);
										SetGlowVisibility(true, 1);

										SetPlayerCursorVisibility(CursorType.eCPU, true);
									}
								}
								OnItemSelected(playerSelectedTeam, device, locked);
							}
                        }
                        else if (playingUser == PlayingUser.Player2 && GetPlayingUserDevice(playingUser) != Device.Ai && _playerState[(int)playingUser] != PlayerState.eReady)
                        {
							bool locked = team.IsLocked;
							if(!locked)
							{
								SetPlayerReadyFlag(playingUser, device, true, true);
                            	DeactivateNavigation(device);
							}
							OnItemSelected(playerSelectedTeam, device, locked);
                        }
                    }
                    else if (playingUser == PlayingUser.Player1)
                    {
                        OnItemSelected(playerSelectedTeam, device, team.IsLocked);
                    }
                }
            }
        }

		/// <summary>
		/// Exhibition draws from every eTeam value below Count, other contexts from values below
		/// NormalTeamCount; Random.Range's int form excludes the upper bound. A draw landing on a
		/// locked or random team recurses for a new one. The chosen button is focused, which fires
		/// OnTeamHover. Every drawn team needs a button in _teamInfos, and at least one unlocked,
		/// non-random team must exist in range.
		/// </summary>
		public void RandomizeTeam(Device device)
		{
			int length = _screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext ? (int)eTeam.Count : (int)eTeam.NormalTeamCount;
			
			eTeam randomTeam = (eTeam)UnityEngine.Random.Range(0, length);
			UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eRandom);

			if(_teamInfos[GetButtonFromTeam(randomTeam) ].IsLocked == true || _teamInfos[GetButtonFromTeam(randomTeam) ].IsRandom)
				RandomizeTeam(device);
			else
			{
				GameObject team = GetButtonFromTeam(randomTeam);
				if (team != null)
				{
					UIScreenViewMgr.Instance.FocusController.SetFocus(team, device, true);
				}
			}
		}
		
		/// <summary>
		/// Handler for a panel's uniform change. It stores the index on the side that panel belongs
		/// to, attributing the right panel to Player 1's device while the CPU owns it. It then runs
		/// HandleUniformInputs for that device and reselects the team of the user that device
		/// resolves to.
		/// </summary>
		private void OnUniformChanged(TeamPanel source, int uniformId)
		{
			Device device;
			if(source == _panels.TeamPanel[(int)PlayingUser.Player1])
			{
				_teams[(int)PlayingUser.Player1].UniformSelectedIndex = uniformId;
				device = GetPlayingUserDevice(PlayingUser.Player1);
			}
			else
			{
				_teams[(int)PlayingUser.Player2].UniformSelectedIndex = uniformId;
                device = GetPlayingUserDevice(PlayingUser.Player2) == Device.Ai
                                  ? GetPlayingUserDevice(PlayingUser.Player1)
                                  : GetPlayingUserDevice(PlayingUser.Player2);
			}

            HandleUniformInputs(device, false);
			OnTeamSelect(GetButtonFromTeam(_teams[(int)GetPlayingUserFromDevice(device)].TeamData.Team), device);
		}
		
		#region Message from animation manager
		/// <summary>
		/// RingsIntro moves on to idle. RingsOutro goes back to the initial pose and counts as one
		/// outro.
		/// </summary>
		private void On3dSceneAnimationFinished(MainMenu3dSceneVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case MainMenu3dSceneVariables.eAnimationList.RingsIntro:
				{
					PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsIdle);
				}break;
				case MainMenu3dSceneVariables.eAnimationList.RingsOutro:
				{
					PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsInitial);
					_currentOutroAnimationCount++;
                    CheckAnimationsOutCount();
				}break;
			} 
		}
		#endregion

        /// <summary>
        /// Callback from the mobile uniform menu. It shows the objects that were hidden when the
        /// menu opened, stores the index for Player 1 and updates the preview with that uniform.
        /// </summary>
        private void OnMobileUniformSelected(int uniformIndex)
        {
			OnShowUniformMenu(true);
            _teams[(int)PlayingUser.Player1].UniformSelectedIndex = uniformIndex;
			_menuVariables.MobileUniformSelectionButton.GetComponent<UIUniformRenderer>().SetData(_teams[(int)PlayingUser.Player1].TeamData.UniformsData[uniformIndex]);
        }

        #endregion

        #region Private methods

		/// <summary>
		/// Readying also moves the user to eReady, while unreadying only clears the flag, so
		/// callers set the state themselves. With animated, the side's ready intro or outro plays
		/// and the side's animation flag blocks back input until OnAnimationFinished clears it.
		/// User 0 uses the left panel and every other user the right panel.
		/// </summary>
		private void SetPlayerReadyFlag(PlayingUser playingUser, Device device, bool isReady, bool animated=false)
        {
			if(isReady)
			{
            	SetPlayerState(playingUser, PlayerState.eReady, device);
			}
			
			_panels.TeamPanel[(int)playingUser].SetReadyFlag(isReady, animated);
			if (animated)
			{
				TeamSelectionVariables.eAnimationControllerType panelAnimationType;
				TeamSelectionVariables.eAnimationList animationName;
				
				if((int)playingUser == 0)
				{
					panelAnimationType = TeamSelectionVariables.eAnimationControllerType.LeftPanel; 
					animationName = isReady ? TeamSelectionVariables.eAnimationList.LeftPanelReadyIntro : TeamSelectionVariables.eAnimationList.LeftPanelReadyOutro;
					LeftReadyPanelAnimation = true;
				}
				else
				{
					panelAnimationType = TeamSelectionVariables.eAnimationControllerType.RightPanel;
				    animationName = isReady ? TeamSelectionVariables.eAnimationList.RightPanelReadyIntro : TeamSelectionVariables.eAnimationList.RightPanelReadyOutro;
					RightReadyPanelAnimation = true;
				}
				
				PlayScreenAnimation(panelAnimationType, animationName);
			}

        }

        /// <summary>
        /// Navigation states set the panel, clear the device's focus and rebind navigation for the
        /// user. eReady keeps the panel in team mode without touching focus. Any other state sets
        /// the panel state, drops the team, clears focus and unbinds the device by setting it to
        /// Invalid.
        /// </summary>
        private void SetPlayerState(PlayingUser playingUser, PlayerState state, Device device)
        {
			_playerState[(int)playingUser] = state;
            if (state == PlayerState.eTeamNav || state == PlayerState.eUniformNav)
            {
                _panels.TeamPanel[(int)playingUser].SetPanelState(state);
                // Clearing first resets the device's old focus group before ActivateNavigation
                // installs the new one.
                DeactivateNavigation(device);
				ActivateNavigation(playingUser, device);
            }
			else if (state == PlayerState.eReady)
            {
				_panels.TeamPanel[(int)playingUser].SetPanelState( PlayerState.eTeamNav );
			}
            else
            {
                _panels.TeamPanel[(int)playingUser].SetPanelState(state);

                _teams[(int)playingUser].TeamData = null;

                DeactivateNavigation(device);
                SetPlayingUserDevice(playingUser, Device.Invalid);
            }
        }

        private UISprite GetPlayerCursor(CursorType cursorType)
        {
            switch (cursorType)
            {
                case CursorType.eGenericCursor:
                    return _menuVariables.CursorGeneric;
                case CursorType.eP1:
                    return _menuVariables.cursor_P1;
                case CursorType.eP2:
                    return _menuVariables.cursor_P2;
                case CursorType.eCPU:
                    return _menuVariables.cursor_CPU;
                default:
                    return null;
            }
        }

        /// <summary>
        /// In solo navigation every request goes to the generic cursor, so hiding eP2 or eCPU there
        /// hides the generic cursor.
        /// </summary>
        private void SetPlayerCursorVisibility(CursorType cursorType, bool isVisible)
        {
            CursorType cursor = CursorType.eGenericCursor;
            if (!_soloNavigation)
                cursor = cursorType;
            UISprite c = GetPlayerCursor(cursor);
            c.enabled = isVisible;
        }

        /// <summary>
        /// Parenting to the menu root first and setting unit scale gives the cursor a known scale.
        /// Parenting to the target and zeroing the local position then puts it on the button. The
        /// target must not be null.
        /// </summary>
        private void SetPlayerCursorPosition(CursorType cursorType, GameObject target)
        {
            CursorType cursor = CursorType.eGenericCursor;
            if (!_soloNavigation)
                cursor = cursorType;
            UISprite c = GetPlayerCursor(cursor);
			c.transform.parent = _menuVariables.teamSelectionMenu.transform;
			c.transform.localScale = Vector3.one;
			c.transform.parent = target.transform;
            c.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Linear search of the button map; returns the first button whose team matches, or null if
        /// no found button holds that team.
        /// </summary>
        private GameObject GetButtonFromTeam(eTeam team)
        {
            foreach (KeyValuePair<GameObject, TeamData> current in _teamInfos)
            {
                if (current.Value.Team == team)
                    return current.Key;
            }
            return null;
        }

        /// <summary>
        /// Binds the device to the user, then sets up focus. The AI has no input, so its focus is
        /// driven on Player 1's device. A human activation also switches the mobile ready button to
        /// the ready prompt and greys out the CPU ready button; DeactivateNavigation reverses this.
        /// The default team is used only when the device has no focus and the user has no team.
        /// </summary>
        private void ActivateNavigation(PlayingUser playingUser, Device device)
        {
            Device lastUsedDevice = GetPlayingUserDevice(playingUser);
            SetPlayingUserDevice(playingUser, device);

            TeamSelectionData teamData = _teams[(int)playingUser];
            Device deviceToUse = device;
            eTeam defaultTeam = kDefaultP2Team;
            GameObject teamToFocus = GetButtonFromTeam(defaultTeam);

            if (deviceToUse == Device.Ai)
            {
                deviceToUse = GetPlayingUserDevice(PlayingUser.Player1);
            }
            else
            {
                _menuVariables.MobileUserReadyButton.GetComponentInChildren<UILabel>().text = UILocalization.kPromptReady;
                _menuVariables.MobileUserReadyButton.GetComponentInChildren<UISprite>().spriteName = _menuVariables.ReadyActiveSpriteName;
                // This slot of the mobile ready button's InputsToFake switches between this value
                // and Back in DeactivateNavigation.
                _menuVariables.MobileUserReadyButton.GetComponentInChildren<SetInFocusAndActivate>().InputsToFake[0] = UIFocusController.GenericInputs.InputsCountStart;
                _menuVariables.MobileCPUReadyButton.collider.enabled  = false;
                _menuVariables.MobileCPUReadyButton.GetComponent<UIObjectAlpha>().Alpha = kLowAlpha;

                if ((int)playingUser == 0)
                {
                    defaultTeam = kDefaultP1Team;
                    teamToFocus = GetButtonFromTeam(defaultTeam);
                }
            }

            if (_panels.TeamPanel[(int)playingUser].GetPanelState() == PlayerState.eTeamNav) 
            {
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_teamNav, deviceToUse, UINavigation.eLoopType.HorizontalAndVertical, UISound.SoundEvent.eGeneric);
                // Focus is only set when the device has none, so an existing focus stays. The
                // user's own team is preferred over the default.
                if (UIScreenViewMgr.Instance.FocusController.GetFocus(deviceToUse) == null)
                {
                    if (teamData.TeamData != null)
                    {
                        UIScreenViewMgr.Instance.FocusController.SetFocus(GetButtonFromTeam(teamData.TeamData.Team), deviceToUse, true);
                    }
                    else
                    {
                        UIScreenViewMgr.Instance.FocusController.SetFocus(teamToFocus, deviceToUse, true);
                    }
                }
            } 
            else if (_panels.TeamPanel[(int)playingUser].GetPanelState() == PlayerState.eUniformNav && teamData.TeamData != null) 
            {
                _panels.TeamPanel[(int)playingUser].SetUniformMenu(teamData.TeamData, deviceToUse, _homeTeam == playingUser, teamData.UniformSelectedIndex);
            }
        }

		
		/// <summary>
		/// Hides only when the count exactly equals the target, so the Hide sequence runs once per
		/// showing.
		/// </summary>
		private void CheckAnimationsOutCount()
        {
            if (_currentOutroAnimationCount == _numberOfOutroAnimations)
            {
                base.Hide();
                OnLeft();
            }
        }

        /// <summary>
        /// The AI has no focus of its own to clear. For a real device the mobile ready button
        /// switches to the cancel prompt and back input, and the CPU ready button becomes usable.
        /// </summary>
        private void DeactivateNavigation(Device device)
        {
            if (device != Device.Ai)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(null, device, true);
                UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(device);
                _menuVariables.MobileUserReadyButton.GetComponentInChildren<UILabel>().text = UILocalization.kPromptCancel;
                _menuVariables.MobileUserReadyButton.GetComponentInChildren<UISprite>().spriteName = _menuVariables.ReadyInactiveSpriteName;
                _menuVariables.MobileUserReadyButton.GetComponentInChildren<SetInFocusAndActivate>().InputsToFake[0] = UIFocusController.GenericInputs.Back;
                _menuVariables.MobileCPUReadyButton.collider.enabled    = true;
                _menuVariables.MobileCPUReadyButton.GetComponent<UIObjectAlpha>().Alpha = kHighAlpha;
            }
        }

        #endregion

        #region Pseudo Destructors
        /// <summary>
        /// Unhooks each event subscribed in ResolveAssets, then drops the references. Each panel's
        /// description is reset and its uniform-change handler removed before its slot is nulled.
        /// </summary>
        public override void Destroy()
        {
            ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded -= OnSessionEnd;
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;
			if(_stadium3dScene != null)
			{
				_stadium3dScene.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
				_stadium3dScene = null;
			}
			
            _playerState = null;
            for (int i = 0; i < _panels.TeamPanel.Length; ++i)
            {
                _panels.TeamPanel[i].ResetTeamDescription();
                _panels.TeamPanel[i].OnUniformChanged -= OnUniformChanged;
                _panels.TeamPanel[i] = null;
            }

            base.Destroy();
        }

        protected override void Init()
        {
            base.Init();
            Reset();
        }

        /// <summary>
        /// Gives each user a fresh TeamSelectionData, sets both states to inactive and hides all
        /// cursors, which needs _menuVariables. The all-star buttons are enabled again and hover
        /// handlers removed before the button map is dropped.
        /// </summary>
        protected override void Reset()
        {
            base.Reset();
            for (int i = 0; i < 2; ++i)
            {
                _teams[i] = new TeamSelectionData((PlayingUser)i);
            }

            _playerState = new PlayerState[] { PlayerState.eInactive, PlayerState.eInactive };

            SetPlayerCursorVisibility(CursorType.eP1, false);
            SetPlayerCursorVisibility(CursorType.eP2, false);
            SetPlayerCursorVisibility(CursorType.eCPU, false);
            SetPlayerCursorVisibility(CursorType.eGenericCursor, false);

            // Must run before Clear, since SetAllStarTeamsEnable finds its buttons through
            // _teamInfos.
            if (_teamInfos != null)
            {
                SetAllStarTeamsEnable(true);
                foreach (GameObject teamButton in _teamInfos.Keys)
                {
                    UIEventDeviceListener.Get(teamButton).onItemFocused -= OnTeamHover;
                }
                _teamInfos.Clear();
            }
            _teamInfos = null;

            if (_teamNav != null)
            {
                _teamNav.Clear();
            }
            _teamNav = null;
        }

        #endregion

        /// <summary>
        /// Hides the cursors, then SetScreenState runs before SetTeamMenuDB, whose closing cursor
        /// call depends on _soloNavigation. Next it clears focus on the Unity input devices, names
        /// both players and puts both panels in team mode unready without animation. Finally each
        /// player with a local device starts team navigation.
        /// </summary>
        public void Setup(string screenTitle, GameFlowContextMgr.ContextUid screenState, List<TeamData> teamDB,
            Device player1Device, string player1Name, Device player2Device, string player2Name)
        {
            SetPlayerCursorVisibility(CursorType.eP1, false);
            SetPlayerCursorVisibility(CursorType.eP2, false);
            SetPlayerCursorVisibility(CursorType.eCPU, false);
            SetPlayerCursorVisibility(CursorType.eGenericCursor, false);

			SetScreenState( screenState );
			SetTeamMenuDB( teamDB );
			
			_menuVariables.title.text = screenTitle;
			
			// Walks the Device values from UnityInputDevice1 to UnityInputDevice4 inclusive,
			// relying on their enum values being contiguous.
			for(Device i = Device.UnityInputDevice1; i <= Device.UnityInputDevice4; i++)
	   			UIScreenViewMgr.Instance.FocusController.SetFocus(null, i, true);
				
			SetPlayerName( PlayingUser.Player1, player1Name, player1Device );
			SetPlayerName( PlayingUser.Player2, player2Name, player2Device );
			
			for (int i = 0; i < _panels.TeamPanel.Length; ++i)
			{
				TeamPanel panel = _panels.TeamPanel[i];
				panel.SetPanelState(PlayerState.eTeamNav);
				SetPlayerReadyFlag((PlayingUser)i, GetPlayingUserDevice((PlayingUser)i), false);
			}
			
			// Players whose devices are not local, such as the AI, stay inactive as Reset left
			// them.
			if (player1Device.IsLocalUser())
				SetPlayerState(PlayingUser.Player1, PlayerState.eTeamNav, player1Device);
			if (player2Device.IsLocalUser())
				SetPlayerState(PlayingUser.Player2, PlayerState.eTeamNav, player2Device);
		}
		
		/// <summary>
		/// The device binding lives in the user's TeamSelectionData, so it follows Reset and
		/// SetPlayerState.
		/// </summary>
		public Device GetPlayingUserDevice(PlayingUser playingUser)
		{
			return (_teams[(int)playingUser].Device);
		}
		
		private void SetPlayingUserDevice(PlayingUser playingUser, Device device)
		{
			_teams[(int)playingUser].Device = device;
		}
		
		/// <summary>
		/// Needs an object tagged MainMenusStadium and children named TeamSelectionFrontPanel and
		/// TeamSelection3DPanel under uiObject. It hooks the scene, session and animation events,
		/// then creates the panels under the 3D panel and hooks their uniform changes. The panels
		/// are moved up by kTeamPanelYPositionIncrement, and the mobile uniform menu is added under
		/// the front panel and starts inactive.
		/// </summary>
		protected override void ResolveAssets()
		{
            GameObject stadium = GameObject.FindGameObjectWithTag("MainMenusStadium");
			_stadium3dScene = stadium.GetComponent<MainMenu3dSceneVariables>();
			_stadium3dScene.On3dSceneAnimationFinished += On3dSceneAnimationFinished;
			
			GlobalData.Instance.Session.OnSessionEnded += OnSessionEnd;
			
			_menuVariables = uiObject.GetComponent<TeamSelectionVariables>();
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
            Transform frontPanel = uiObject.transform.FindChild("TeamSelectionFrontPanel");
            Transform defaultPanel = uiObject.transform.FindChild("TeamSelection3DPanel");

            _panels = Utilities.CreateAndAttachToObject<TeamUniformPanels>(_menuVariables.TeamUniformPanelsPrefab, defaultPanel);
            for (int i = 0; i < _panels.TeamPanel.Length; ++i)
            {
                _panels.TeamPanel[i].OnUniformChanged += OnUniformChanged;
            }
            Vector3 pos = _panels.transform.localPosition;
            pos.y += kTeamPanelYPositionIncrement;
            _panels.transform.localPosition = pos;

            //mobile menu to be attached to front panel
            NGUITools.AddChild(frontPanel.gameObject, _menuVariables.MobileUniformMenu);
             // The first MobileUniformMenu found under uiObject after the add is the one used and
             // subscribed.
             _mobileUniformMenu = uiObject.GetComponentInChildren<MobileUniformMenu>();
            _mobileUniformMenu.OnUniformSelected += OnMobileUniformSelected;
            _mobileUniformMenu.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Exhibition shows Player 2's panel with its logo reset, the game length controls, the
		/// names and sides, and the mobile uniform and CPU buttons, with the glow off. Season and
		/// post-season show Player 2's panel with a mode logo and a season length label, and hide
		/// the length panel, names, sides and mobile buttons. Every other context hides Player 2's
		/// panel as well.
		/// </summary>
		private void SetScreenState(GameFlowContextMgr.ContextUid state)
		{
			_screenState = state;
			_soloNavigation = (state != GameFlowContextMgr.ContextUid.eExhibitionModeContext);

			switch(state)
			{
				case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
				{
					_panels.TeamPanel[(int)PlayingUser.Player2].SetPanelVisibility(true);
					_panels.TeamPanel[(int)PlayingUser.Player2].Reset3DLogo();
					
					_menuVariables.gameLengthLabel.text = UILocalization.kGameLength;
					_menuVariables.gameLengthPanel.SetActive(true);
					
					for(int i = 0; i < _panels.TeamPanel.Length; ++i)
					{
						_panels.TeamPanel[i].SetPlayerNameVisibility(true);
						_panels.TeamPanel[i].SetTeamSideVisibility(true);
					}
                    
					_menuVariables.MobileUniformSelectionButton.SetActive(true);
					_menuVariables.MobileCPUReadyButton.SetActive(true);
					SetGlowVisibility(false, 1);
					
				}break;

				case GameFlowContextMgr.ContextUid.eSeasonModeContext:
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
				{
					_panels.TeamPanel[(int)PlayingUser.Player2].SetPanelVisibility(true);
                    GameObject loginSource = state == GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext ?
					                                 _menuVariables.PostSeason3dLogo : _menuVariables.OpeningDay3dLogo;
					_panels.TeamPanel[(int)PlayingUser.Player2].Set3DLogo(loginSource);
					
					_menuVariables.gameLengthLabel.text = UILocalization.kSeasonLength;
					_menuVariables.gameLengthPanel.SetActive(false);
					
					for(int i = 0; i < _panels.TeamPanel.Length; ++i)
					{
						_panels.TeamPanel[i].SetPlayerNameVisibility(false);
						_panels.TeamPanel[i].SetTeamSideVisibility(false);
					}
					_menuVariables.MobileUniformSelectionButton.SetActive(false);
					_menuVariables.MobileCPUReadyButton.SetActive(false);
				} break;

				default:
				{
					_panels.TeamPanel[(int)PlayingUser.Player2].SetPanelVisibility(false);
				
					_menuVariables.gameLengthPanel.SetActive(false);
					
					for(int i = 0; i < _panels.TeamPanel.Length; ++i)
					{
						_panels.TeamPanel[i].SetPlayerNameVisibility(false);
						_panels.TeamPanel[i].SetTeamSideVisibility(false);
					}
					_menuVariables.MobileUniformSelectionButton.SetActive(false);
					_menuVariables.MobileCPUReadyButton.SetActive(false);
				} break;
			}
		}

        /// <summary>
        /// The AI and an unbound device get the CPU color; otherwise Player 1 gets P1Color and any
        /// other user P2Color.
        /// </summary>
        public void SetPlayerName(PlayingUser playingUser, string playerName, Device device)
        {
            Color color = (device == Device.Ai || device == Device.Invalid) ?
                _menuVariables.CpuColor : (playingUser == PlayingUser.Player1) ?
                _menuVariables.P1Color : _menuVariables.P2Color;
            _panels.TeamPanel[(int)playingUser].SetPlayerName(playerName, color);
        }

        /// <summary>
        /// An index of 1 or below becomes 0 for Home and 1 for Away, while higher indexes keep the
        /// player's choice. Example: going Away with index 0 gives 1, and going Away with index 3
        /// keeps 3. Only Home updates _homeTeam. A user in uniform navigation gets its menu
        /// rebuilt, using Player 1's device when the user is the AI.
        /// </summary>
        public void SetTeamSide(PlayingUser playingUser, TeamSide side)
        {
            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome);
            _panels.TeamPanel[(int)playingUser].SetTeamSide(side);

            if (side == TeamSide.Home)
			{
				_homeTeam = playingUser;	
				
				if(_teams[(int)playingUser].UniformSelectedIndex <= 1)
					_teams[(int)playingUser].UniformSelectedIndex = 0;
			}
			else 
			{
                if (_teams[(int)playingUser].UniformSelectedIndex <= 1)
					_teams[(int)playingUser].UniformSelectedIndex = 1;
			}
            
            if (_playerState[(int)playingUser] == PlayerState.eUniformNav)
            {
                TeamSelectionData data = _teams[(int)playingUser];
                Device device = GetPlayingUserDevice(playingUser);
                Device deviceToUse = (device == Device.Ai) ? GetPlayingUserDevice(PlayingUser.Player1) : GetPlayingUserDevice(playingUser);
                _panels.TeamPanel[(int)playingUser].SetUniformMenu(data.TeamData, deviceToUse, _homeTeam == playingUser, data.UniformSelectedIndex);
            }
        }

        /// <summary>
        /// Highlights only the dot at pageIndex. The innings number is wrapped in the color markup;
        /// a count of 1 gets the singular word, and any other count, such as 9, gets the plural.
        /// </summary>
        public void SetGameLength(int inningsNumber, int pageIndex)
        {
			for (int i = 0; i < _menuVariables.PageDots.Length; i++)
				_menuVariables.PageDots[i].spriteName = i == pageIndex ? _menuVariables.DotActiveSpriteName : _menuVariables.DotInactiveSpriteName;
			
            string length = (inningsNumber == 1) ? UILocalization.kInning : UILocalization.kInnings;
            _menuVariables.gameLength.text = "[" + kInningColor + "]" + inningsNumber + "[-] " + length;
        }

        /// <summary>
        /// 1 sets Player 1's tag and any other number sets Player 2's. Player 2's join prompt panel
        /// shows only when the text is non-empty and P2JoinPrompt is true.
        /// </summary>
        public void SetGamerTag(int player, string text, bool P2JoinPrompt)
        {
            if (player == 1)
                _menuVariables.Player1GamerTag.text = text;
            else
            {
                _menuVariables.Player2GamerTag.text = text;
                _menuVariables.Player2PromptPanel.gameObject.SetActive(text != string.Empty && P2JoinPrompt);
            }
        }

        /// <summary>
        /// Index into GlowParticle; every call shown passes 1, the right side.
        /// </summary>
        public void SetGlowVisibility(bool isVisible, int index)
        {
            _menuVariables.GlowParticle[index].gameObject.SetActive(isVisible);
        }

        /// <summary>
        /// Same page dot handling as SetGameLength, followed by the number of games.
        /// </summary>
        public void SetSeasonLength(int gamesNumber, int pageIndex)
        {
			for (int i = 0; i < _menuVariables.PageDots.Length; i++)
				_menuVariables.PageDots[i].spriteName = i == pageIndex ? _menuVariables.DotActiveSpriteName : _menuVariables.DotInactiveSpriteName;
			
			_menuVariables.gameLength.text = gamesNumber + " " + UILocalization.kGames;
        }

        /// <summary>
        /// Looks up scene objects named "btn0", "btn1" and so on, one per team entry. Index i links
        /// the button to teamsData[i], and missing buttons are skipped, which shifts later
        /// _teamList positions. The focus grid needs at least 33 found buttons. Each inner list
        /// takes every fifth button, such as 0, 5, 10, 15, 20, 25, and the last holds entries 30 to
        /// 32 with null gaps. It finishes by showing Player 1's cursor, which is the generic cursor
        /// in solo contexts.
        /// </summary>
        private void SetTeamMenuDB(List<TeamData> teamsData)
        {
            _teamInfos = new Dictionary<GameObject, TeamData>();
            List<GameObject> _teamList = new List<GameObject>();
            int i = 0;
            GameObject btnName;
            while (i < teamsData.Count)
            {
                btnName = GameObject.Find("btn" + i);

                if (btnName != null)
                {
                    _teamList.Add(btnName);
                    _teamInfos.Add(btnName, teamsData[i]);

                    UIEventDeviceListener.Get(btnName).onItemFocused += OnTeamHover;

                    TeamSelectionRenderer renderer = btnName.GetComponent<TeamSelectionRenderer>();
                    renderer.SetData(teamsData[i]);
                }
                ++i;
            }

            _teamNav = new List<List<GameObject>>
			{
				new List<GameObject> 
				{ 
					_teamList[0], 	_teamList[5],		_teamList[10],  _teamList[15], 
					_teamList[20],  _teamList[25],		
				},
				new List<GameObject> 
				{ 
					_teamList[1], 	_teamList[6],		_teamList[11],  _teamList[16], 
					_teamList[21],  _teamList[26],		
				},
				new List<GameObject> 
				{ 
					_teamList[2], 	_teamList[7],		_teamList[12],  _teamList[17], 
					_teamList[22],  _teamList[27],		
				},
				new List<GameObject> 
				{ 
					_teamList[3], 	_teamList[8],		_teamList[13],  _teamList[18], 
					_teamList[23],  _teamList[28],		
				},
				new List<GameObject> 
				{ 
					_teamList[4], 	_teamList[9],		_teamList[14],  _teamList[19], 
					_teamList[24],  _teamList[29],		
				},
				new List<GameObject> 
				{ 
					_teamList[30], 	null,				_teamList[32],  _teamList[32], 
					null,  _teamList[31],		
				},				
			};		
			
            SetPlayerCursorVisibility(CursorType.eP1, true);
        }

        /// <summary>
        /// Shows or hides the buttons for the eTeam.NormalTeamCount value and for NL_AllStar; a
        /// team without a button is skipped.
        /// </summary>
        public void SetAllStarTeamsEnable(bool isEnable)
        {
            GameObject allStarButton;

            allStarButton = GetButtonFromTeam(eTeam.NormalTeamCount);
            if (allStarButton != null)
                allStarButton.SetActive(isEnable);

            allStarButton = GetButtonFromTeam(eTeam.NL_AllStar);
            if (allStarButton != null)
                allStarButton.SetActive(isEnable);
        }

		
		/// <summary>
		/// Checks Player 1, then Player 2, and returns Invalid when nothing matches. A device bound
		/// to Player 1 normally resolves to Player 1. While Player 1 is ready the loop goes on, so
		/// the device resolves to Player 2 only if it is bound there too. Example: P1 on device A
		/// and ready, P2 on the AI, then A still gives Player1.
		/// </summary>
		private PlayingUser GetPlayingUserFromDevice(Device device)
		{
			PlayingUser playingUser = PlayingUser.Invalid;
			for (PlayingUser id = PlayingUser.Player1; id <= PlayingUser.Player2; id++)
			{
                if (GetPlayingUserDevice(id) == device)
				{
					playingUser = id;
					if((int)playingUser == 0 && _playerState[0] == PlayerState.eReady)
						continue;
					break;
				}
                else if (device == Device.Ai && GetPlayingUserDevice(PlayingUser.Player1) == device)
                {
					playingUser = id;
					break;
                }
			}
			
			return playingUser;
		}
		
		/// <summary>
		/// Restores only the back and select listeners; the generic listener is not touched.
		/// </summary>
		public void AddAdvanceInputCB()
        {
            AddInputBackListener(OnBackInput);
            AddInputSelectListener(OnSelectInput);
        }
		
		public void RemoveAdvanceInputCB()
        {
			RemoveInputBackListener();
            RemoveInputSelectListener();
        }
		
		/// <summary>
		/// Every object in MobileGameObjectToHideOnSeasonLenght is set active exactly when visible
		/// is true.
		/// </summary>
		public void SetTeamSectionVisibility(bool visible)
        {
			GameObject[]	objectList 	= _menuVariables.MobileGameObjectToHideOnSeasonLenght;
			bool			active 		= true;
			
			if(!visible)
				active = false;
			
			foreach(GameObject item in objectList)
				item.SetActive(active);
        }
		
		 /// <summary>
		 /// HandleUniformInputs passes false to hide these objects while the mobile uniform menu is
		 /// open, and OnMobileUniformSelected passes true to show them again.
		 /// </summary>
		 private void OnShowUniformMenu(bool show)
		 {
			foreach(GameObject visibiltyToggle in _menuVariables.MobileGameObjectToHideOnUniformMenu)
				visibiltyToggle.SetActive(show);
        }
        #endregion
    }
}
