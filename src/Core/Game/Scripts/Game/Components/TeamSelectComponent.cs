/*
 * Runs the team selection screen. Enter subscribes to the shared TeamSelectionView and fills it
 * with a team list and player names. OnUICallback turns view events into side swaps, game-length
 * changes and ready states, and Leave unsubscribes and clears the ready slots. Each player's
 * choice lands in PlayersDataReady, indexed by PlayingUser, and the previous context decides what
 * a ready means. Exhibition waits for both slots and writes both sides into GameSetup, and
 * standalone postseason sets up from player one alone. Season mode detaches UI input and opens a
 * season-length popup whose answer returns through OnPopupFeedback, which either restores input on
 * cancel or sets up the season and moves on.
 */
using System.Collections.Generic;
using GFAsyncLib;
using GFContextLib;
using GameFramework;
using System;
using Game.EventData;

using eMainMenuButton = Game.UIScreenView.eButtonID;

namespace Game
{
	// ---------------------------------------------------------------------------------------
	// TeamSelectComponent
	// ---------------------------------------------------------------------------------------
	public class TeamSelectComponent : GFContextComponent
	{
		/// <summary>
		/// Limits for _inningCount; _maxInning is also the length written to GameSetup.NbInnings
		/// whenever a ready selection does not start an exhibition match.
		/// </summary>
		protected const int _minInning = 1;
		protected const int _maxInning = 9;
		/// <summary>
		/// Inning count forced in InitScreen when an exhibition runs in trial mode.
		/// </summary>
		protected const int kInningCountOnTrialGame = 3;
		
		/// <summary>
		/// Context the screen was opened from; it decides which handlers are attached and what a
		/// ready selection does.
		/// </summary>
		protected GameFlowContextMgr.ContextUid _prevContext;
		
		/// <summary>
		/// Every eTeam from 0 up to eTeam.Count, in enum order; CreateTeamDB uses each position as
		/// the TeamData index.
		/// </summary>
		protected List<eTeam> teams;
		/// <summary>
		/// Which player is home and which is away; InitScreen puts Player2 at home and Player1
		/// away, and eTeamSideSwapped exchanges them.
		/// </summary>
		protected PlayingUser _homeTeam;
		protected PlayingUser _awayTeam;
		/// <summary>
		/// Two slots, Player1 at 0 and Player2 at 1; a slot stays null until that player readies,
		/// and is nulled again by ePlayerUnready or Clean.
		/// </summary>
		protected TeamSelectionData[] PlayersDataReady;
		
		protected int _inningCount = -1;
		
		// Progressive Flow
		protected readonly int[] kMobilePossibleInningCount = new int[3]{ 3, 5, 9};
		/// <summary>
		/// Page into kMobilePossibleInningCount (3, 5 or 9 innings), kept between 0 and 2 by the
		/// length events.
		/// </summary>
		protected int _mobileGameLenghtPage = 0;
		/// <summary>
		/// Season type picked in the popup: Choice1 to Choice3 give 0 to 2, later cast to
		/// eSeasonType.
		/// </summary>
		protected int _seasonLengthIndex = 0;

		public TeamSelectComponent( GameFlowContextMgr.ContextUid prevContext ) : base( new GFContextComponent.ActionTaskCount( 0, 0, 1, 1, 0, 0 ), ( GFContextRunScope ) 0u )
		{
			_prevContext = prevContext;
			teams = new List<eTeam>();
			for( eTeam team = 0; team < eTeam.Count; ++team )
			{
				teams.Add( team );
			}
		}

		private GlobalData GlobalData
		{
			get
			{
				return ManagerSingleton<GlobalData>.Instance;
			}
		}
		protected override GFAsyncTask Enter( uint aActionTask )
		{
			//Subscribe to TeamSelectView events
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent += OnUICallback;
			// Only season mode opens the length popup, so only season mode listens for its result.
			if(_prevContext == GameFlowContextMgr.ContextUid.eSeasonModeContext)
			{
				((TeamSelectContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;
			}
			InitScreen();
			return( AsyncTaskMgr.DoneInstance );
		}
		
		protected override GFAsyncTask Leave( uint aActionTask )
		{
			UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent -= OnUICallback;
			
			UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
			
			UIScreenFactory.TeamSelectionViewInstance.LeftReadyPanelAnimation = false;
			UIScreenFactory.TeamSelectionViewInstance.RightReadyPanelAnimation = false;
			if(_prevContext == GameFlowContextMgr.ContextUid.eSeasonModeContext)
			{
				((TeamSelectContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
			}
			
			Clean ();
			return( AsyncTaskMgr.DoneInstance );
		}
		
		/// <summary>
		/// Nulls both slots; relies on PlayersDataReady having been created by InitScreen during
		/// Enter.
		/// </summary>
		private void Clean()
		{
			for(int i = 0; i < 2; ++i)
			{
				PlayersDataReady[i] = null;
			}
		}
		
		protected void OnPopupFeedback ( PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device )
		{
			// Feedback from any other popup transition is ignored.
			if(transitionId == PopupTransitionMap.ePopupTransition.SeasonLength)
			{
				switch(popupData.Type)
				{
				case PopupButtonData.eButtonType.Choice1:
					_seasonLengthIndex = 0;
					break;
				case PopupButtonData.eButtonType.Choice2:
					_seasonLengthIndex = 1;
					break;
				case PopupButtonData.eButtonType.Choice3:
					_seasonLengthIndex = 2;
					break;
				// Cancel re-attaches the UI handler and advance input that were removed when
				// player one readied in season mode, and returns without setting up a season.
				case PopupButtonData.eButtonType.Cancel:
					UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent += OnUICallback;
					UIScreenFactory.TeamSelectionViewInstance.AddAdvanceInputCB();
					return;
				}

				// A button type outside the listed cases keeps _seasonLengthIndex at its previous
				// value, which InitScreen resets to 0.
				GlobalData.Session.MainUser.GameProgress.Season.Setup((eSeasonType)_seasonLengthIndex, PlayersDataReady[0].TeamData.Team, GlobalData.Session.MainUser.Options.RosterType);
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
				ContextMgr.RequestContextTransition(20u, 0u, PlayersDataReady[0].Device );
			}
		}
		
		private void OnUICallback( UIEventID eventId, object obj )
		{
			switch (eventId)
			{
			case UIEventID.ePlayerJoined :
				// For this event obj is the view itself; player two gets "P2", or the CPU name
				// when that slot's device is the AI.
				TeamSelectionView tsv = (TeamSelectionView)obj;
				tsv.SetPlayerName(PlayingUser.Player2, GetPlayerName(tsv.GetPlayingUserDevice(PlayingUser.Player2),PlayingUser.Player2),tsv.GetPlayingUserDevice(PlayingUser.Player2));
				UIScreenFactory.TeamSelectionViewInstance.SetGamerTag(2,string.Empty,true);
				break;
			case UIEventID.eTeamSideSwapped :
				Utilities.Swap(ref _awayTeam, ref _homeTeam);
				// Both sides are pushed to the view after the swap so it matches the fields.
				SetTeamSide(_homeTeam,TeamSide.Home);
				SetTeamSide(_awayTeam,TeamSide.Away);
				break;
			case UIEventID.eGameLengthIncreased :
				_mobileGameLenghtPage++;
				// Clamp at the top: from page 2 the increment is undone, so the length stays 9
				// innings.
				if(_mobileGameLenghtPage == kMobilePossibleInningCount.Length)
				{
					_mobileGameLenghtPage--;
				}
				// Only a non-trial exhibition applies the change; in other modes only the page
				// index moves.
				if((_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext) && !Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
				{
					if(_inningCount < _maxInning)
					{
						_inningCount++;
					}
					else
					{
						_inningCount = _minInning;
					}
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
					// SetGameLength replaces _inningCount with the value for the current page, for
					// example page 1 gives 5 innings.
					SetGameLength();
				}
				break;
			case UIEventID.eGameLengthDecreased :
				_mobileGameLenghtPage--;
				// Clamp at the bottom: from page 0 the decrement is undone, so the length stays 3
				// innings.
				if(_mobileGameLenghtPage == -1)
				{
					_mobileGameLenghtPage++;
				}
				if((_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext) && !Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
				{
					if(_inningCount > _minInning)
					{
						_inningCount--;
					}
					else
					{
						_inningCount = _maxInning;
					}
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease);
					SetGameLength();
				}
				break;
			case UIEventID.eNavBack :
				UIScreenFactory.TeamSelectionViewInstance.RemoveAdvanceInputCB();
				// Both flags are set on the view before requesting transition 4u with the view's
				// primary device.
				UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
				UIScreenFactory.TeamSelectionViewInstance.NeedToQuit = true;
				ContextMgr.RequestContextTransition(4u, aUserData: ( ( UIScreenView ) obj ).PrimaryDevice );
				break;
			case UIEventID.eItemSelection :
				EventData.ItemSelectionData itemSelectionData = (EventData.ItemSelectionData)obj;
				TeamSelectionData playerData = itemSelectionData.Object as TeamSelectionData;
				// The slot comes from the PlayingUser carried by the selection, so readying again
				// overwrites that player's choice.
				PlayersDataReady[(int)playerData.PlayingUser] = playerData;
				GameSetup gameSetup = GlobalData.GameSetup;
				// Stays 9 unless an exhibition starts below; written to NbInnings after the switch
				// on every ready event, in every mode.
				int gameLenght = _maxInning;
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eReady);
				switch(_prevContext)
				{
				case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
					if(PlayersDataReady[0] != null && PlayersDataReady[1] != null)
					{
						gameLenght = _inningCount;
						// Reorders to home then away: with Player2 at home and slot 0 holding
						// Player1, entry 0 is PlayersDataReady[1] and entry 1 is
						// PlayersDataReady[0].
						TeamSelectionData[] tsdArray = new TeamSelectionData[2]{
							PlayersDataReady[0].PlayingUser == _homeTeam ? PlayersDataReady[0] : PlayersDataReady[1],
							PlayersDataReady[0].PlayingUser == _awayTeam ? PlayersDataReady[0] : PlayersDataReady[1]
						};
						eRosterType roster = GlobalData.Session.MainUser.Options.RosterType;
						// The designated-hitter flag is read from the home team and applied to
						// both sides.
						bool usesDh = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(tsdArray[0].TeamData.Team).UsesDH;
						// tsdArray is indexed by (int)side, so Home and Away must map to 0 and 1.
						for(TeamSide side = TeamSide.Home; side < TeamSide.Count; ++side)
						{
							TeamSelectionData tsd = tsdArray[(int)side];
							User user = GlobalData.Session.FindUser(tsd.Device);
							
							gameSetup.SetUser(side, tsd.PlayingUser, user);
							gameSetup.SetTeam(side, tsd.TeamData.Team, roster, usesDh);
							gameSetup.SetUniform(side, tsd.TeamData.UniformsData[tsd.UniformSelectedIndex].Uniform);
						}
						gameSetup.GameMode = eGameMode.Exhibition;
						gameSetup.SetDayTime(true);
						UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
						UIScreenFactory.TeamSelectionViewInstance.RemoveAdvanceInputCB();
						UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
						ContextMgr.RequestContextTransition(15u, 0u, Context.UserData );
					}
					else
					{
						// With only one player ready the view is told not both are ready, and no
						// setup happens until the other player readies.
						UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = false;
					}
					break;
				case GameFlowContextMgr.ContextUid.eSeasonModeContext:
					// Season mode needs only player one's choice.
					if(PlayersDataReady[0] != null)
					{
						UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
						
						GlobalData.Session.MainUser.GameProgress.Season.Clear();
						UIScreenFactory.TeamSelectionViewInstance.SetTeamSectionVisibility(false);
						UIScreenFactory.TeamSelectionViewInstance.RemoveAdvanceInputCB();
						// UI input is detached while the popup is open; OnPopupFeedback
						// re-attaches it on cancel.
						UIScreenFactory.TeamSelectionViewInstance.OnUIScreenViewEvent -= OnUICallback;
						PopupTransitionMap.ePopupTransition popupTransition = PopupTransitionMap.ePopupTransition.SeasonLength;
						GFContextMgr.ContextTransition popupTransitionNumber = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(1u,(uint) popupTransition,Context.UserData);
						((TeamSelectContext)Context).PopupUserFeedbackComponent.RunTransition( popupTransitionNumber, popupTransition );
					}
					break;
				case GameFlowContextMgr.ContextUid.eOnlineModeContext:
					break;
				case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
					if(PlayersDataReady[0] != null)
					{
						GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Clear();
						GlobalData.Session.MainUser.GameProgress.StandalonePostseason.Setup(PlayersDataReady[0].TeamData.Team, GlobalData.Session.MainUser.Options.RosterType);
						UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
						UIScreenFactory.TeamSelectionViewInstance.RemoveAdvanceInputCB();
						UIScreenFactory.TeamSelectionViewInstance.BothPlayersReady = true;
						ContextMgr.RequestContextTransition(8u, 0u, PlayersDataReady[0].Device );
					}
					break;
				}
				gameSetup.NbInnings = gameLenght;
				break;
			case UIEventID.ePlayerUnready :
				// obj carries the player as a boxed int.
				PlayingUser playingUser = (PlayingUser)(int)obj;
				PlayersDataReady[(int)playingUser] = null;
				UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
				break;
			}
		}
		
		private void InitScreen()
		{
			UIScreenFactory.TeamSelectionViewInstance.SetTeamSectionVisibility(true);
			// Fresh slots on every Enter, so readies from an earlier visit do not carry over.
			PlayersDataReady = new TeamSelectionData[2];
			UIScreenFactory.TeamSelectionViewInstance.Setup(
				UILocalization.kTeamSelection, 
				_prevContext,
				CreateTeamDB(), 
				(Device) Context.UserData,
				GetPlayerName((Device) Context.UserData,PlayingUser.Player1),
				Device.Invalid,
				GetPlayerName(Device.Ai,PlayingUser.Player2));
			if(_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
			{
				if(Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
				{
					// In trial mode the count is pinned before the view is updated.
					_inningCount = kInningCountOnTrialGame;
				}
				SetGameLength();
			}
			else if(_prevContext == GameFlowContextMgr.ContextUid.eSeasonModeContext)
			{
				_seasonLengthIndex = 0;
			}
			UIScreenFactory.TeamSelectionViewInstance.SetAllStarTeamsEnable(_prevContext == GameFlowContextMgr.ContextUid.eExhibitionModeContext);
			UIScreenFactory.TeamSelectionViewInstance.NeedToQuit = false;
			// Default sides: player one away, player two home.
			_awayTeam = PlayingUser.Player1;
			_homeTeam = PlayingUser.Player2;
			SetTeamSide(_homeTeam,TeamSide.Home);
			SetTeamSide(_awayTeam,TeamSide.Away);
		}
		
		private string GetPlayerName(Device device, PlayingUser playingUser)
		{
			string pName = string.Empty;
			// The AI device gets the localized CPU name; any other device gets "P1" or "P2" by
			// slot.
			if(device == Device.Ai)
			{
				pName = UILocalization.kCPUName;
			}
			else
			{
				pName = playingUser == PlayingUser.Player1 ? "P1" : "P2";
			}
			return pName;
		}

		private void SetTeamSide(PlayingUser playingUser, TeamSide side)
		{
			UIScreenFactory.TeamSelectionViewInstance.SetTeamSide(playingUser,side);
		}
		private void SetGameLength()
		{
			_inningCount = kMobilePossibleInningCount[_mobileGameLenghtPage];
			UIScreenFactory.TeamSelectionViewInstance.SetGameLength(_inningCount, _mobileGameLenghtPage);
		}
		private List<TeamData> CreateTeamDB()
		{
			List<TeamData> result = new List<TeamData>();
			bool locked = false;
			for(int i = 0; i < teams.Count; ++i)
			{
				// locked is recomputed per team only in trial mode, where only StLouis and Boston
				// stay open; otherwise it stays false.
				if(Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
				{
					locked = teams[i] != eTeam.StLouis && teams[i] != eTeam.Boston;
				}
				TeamData teamData = new TeamData(i, 
				                                 teams[i], 
				                                 ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teams[i]),
				                                 UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teams[i]).Abbreviation + UIConfig.TeamSmallLogoSuffixPath,
				                                 eTeamExtension.GetUniformMenuData(teams[i],UIScreenFactory.TeamSelectionViewInstance.MenuVariables.UniformsBank),
				                                 locked);
				result.Add(teamData);
			}
			// A random entry follows the real teams: index teams.Count, eTeam.None, no team info
			// or uniforms, never locked, so the list holds eTeam.Count + 1 entries.
			TeamData randomTeamData = new TeamData(teams.Count, 
			                                       eTeam.None, 
			                                       null,
			                                       UIConfig.TeamLogoPrefixPath + "RANDOM" + UIConfig.TeamSmallLogoSuffixPath,
			                                       null,
			                                       false);
			result.Add(randomTeamData);
			return result;
		}
	}
}
