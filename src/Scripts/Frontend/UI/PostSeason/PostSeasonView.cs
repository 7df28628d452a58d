/*
 * Drives the post-season bracket screen: it builds the uniform and World Series panels from a
 * prefab, fills the bracket labels from a Postseason object, and runs the uniform-selection flow.
 * Show starts the intro clips, and input listeners plus focus are enabled only when an Intro clip
 * reports completion through OnAnimationFinished. Hide removes input and starts the outro clips;
 * each finished outro increments a counter, and the real base.Hide and OnLeft run once the counter
 * equals the expected number of outros. SetInfo must be called before the uniform menu is used,
 * because it stores the team data, home flag and uniform callback that SetUniformPanelVisibility
 * and OnMobileUniformSelected read. Central bracket depth, the trophy and the front panel layer
 * are switched between a background mode (uniform menu open) and a foreground mode (bracket
 * visible).
 */
using UnityEngine;
using GameFramework;

namespace Game{
	public class PostSeasonView : UIScreenView
	{
		/// <summary>
		/// Sprite alphas for World Series backgrounds: full when the series is initialized, zero or
		/// 0.4 (for the fade set) when it is not.
		/// </summary>
		private const float 								FULL_ALPHA = 1.0f;
		private const float 								LOW_ALPHA = 0.0f;
		private const float 								MEDIUM_ALPHA = 0.4f;
		/// <summary>
		/// Depths written to CentralBrackets by the background and foreground modes.
		/// </summary>
		private const int									kPanelDepthBackground = -133;
		private const int                       kPanelDepthForeground = -1;

		//-------------------------------------------------------
		//					 VARIABLES
		//-------------------------------------------------------
			
		// 3dScene
		private MainMenu3dSceneVariables						_stadium3dScene;
		/// <summary>
		/// Number of outro completions Hide waits for; Show resets it to 1 and OnSessionEnd raises
		/// it to 2 so the rings outro also counts.
		/// </summary>
		protected int 										_numberOfOutroAnimations = 1;
		/// <summary>
		/// Outro completions counted since the last Show; compared by equality in
		/// CheckAnimationsOutCount.
		/// </summary>
		protected int 										_currentOutroAnimationCount;
		// Variables
		protected PostSeasonVariables						_menuVariables;
		// Uniform panels
		protected TeamUniformPanels 						_uniformPanels;
		/// <summary>
		/// Second copy of the uniform panels, repositioned and rescaled per slot for the World
		/// Series area; hidden while the uniform menu is open.
		/// </summary>
		protected TeamUniformPanels 						_worldSeriesPanels;
		// Callbacks
		protected TeamPanel.UniformChanged					_onUniformChanged;
		// Data
		protected TeamData 									_teamData;
		/// <summary>
		/// Whether the user's next match is at home; chooses the TeamSide and the Home/Away uniform
		/// sync in SetUniformPanelVisibility.
		/// </summary>
		protected bool 										_nextMatchIsHome;
		
		/// <summary>
		/// Cleared whenever a left or right panel intro or outro finishes.
		/// </summary>
		public bool											PanelIsAnimating;
		public bool											IsStandalonePostSeason;
		
		// Properties
		public PostSeasonVariables MenuVariables
		{
			get {return _menuVariables;}
		}
		
		private GlobalData GlobalData
		{
			get { return ManagerSingleton<GlobalData>.Instance; }
		}
		
		private MobileUniformMenu _mobileUniformMenu;
		/// <summary>
		/// Tracks whether DrawMatchUp left the trophy shown, so returning to foreground mode
		/// restores it only in that case.
		/// </summary>
		private bool _trophyIsHidden = true;
		private UIButtonPrompts	_promptsBar;
		/// <summary>
		/// Last prompt set built by SetPrompts; starts at None so the first call with any other
		/// state rebuilds the bar.
		/// </summary>
		private ePromptsState _promptsState = ePromptsState.None;
		
		//-------------------------------------------------------
		// Constructors
		//-------------------------------------------------------
		public PostSeasonView(UIScreenID uiScreenId, Object prefab, GameObject destObj) 
		: base(uiScreenId, prefab, destObj)
		{
		}
		
		//-------------------------------------------------------
		protected override void ResolveAssets()
		{
			// Also subscribes to the variables' animation-finished event, which is how clip
			// completions reach OnAnimationFinished; Destroy unsubscribes it.
			_menuVariables = uiObject.GetComponent<PostSeasonVariables>();
			_menuVariables = uiObject.GetComponent<PostSeasonVariables>(); 
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
			
			// Children are located by name, so these names must match the prefab hierarchy.
			Transform frontPanel = uiObject.transform.FindChild("PostSeasonFrontPanel");
			Transform uniformPanelTransform = uiObject.transform.FindChild("PostSeason3DPanel");
			Transform promptsPanelTransform = uiObject.transform.FindChild("PostSeasonPromptsPanel");
			
			// Add mobile menu
			NGUITools.AddChild(frontPanel.gameObject, _menuVariables.MobileUniformMenu);
			_mobileUniformMenu = uiObject.GetComponentInChildren<MobileUniformMenu>();
			_mobileUniformMenu.OnUniformSelected += OnMobileUniformSelected;
			// The menu starts hidden; SetUniformPanelVisibility(true) shows it.
			_mobileUniformMenu.gameObject.SetActive(false);
			_mobileUniformMenu.SetLockedMenuTransform(promptsPanelTransform);
			
			// Both panel sets come from the same prefab under the 3D panel; the scale is reset to
			// one after attaching.
			_uniformPanels = Utilities.CreateAndAttachToObject<TeamUniformPanels>(_menuVariables.TeamUniformPanelsPrefab, uniformPanelTransform);
			_worldSeriesPanels = Utilities.CreateAndAttachToObject<TeamUniformPanels>(_menuVariables.TeamUniformPanelsPrefab, uniformPanelTransform);
			_uniformPanels.transform.localScale = Vector3.one;
			_worldSeriesPanels.transform.localScale = Vector3.one;

			//Set visibility false by default
			for (int i = 0; i < _uniformPanels.TeamPanel.Length; i++)
			{
				_uniformPanels.TeamPanel[i].SetPanelVisibility(false);
				_uniformPanels.TeamPanel[i].SetPlayerNameVisibility(false);
				_uniformPanels.TeamPanel[i].SetReadyFlag(false, false);
				_uniformPanels.TeamPanel[i].SetTeamSideVisibility(false);
				_uniformPanels.TeamPanel[i].SetUniformText();

				_worldSeriesPanels.TeamPanel[i].SetPanelVisibility(false);
				_worldSeriesPanels.TeamPanel[i].SetReadyFlag(false, false);
				Vector3 panelPosition = _worldSeriesPanels.TeamPanel[i].transform.localPosition;
				// The offset is added to the prefab's own position, e.g. a local position of
				// (100,0,0) with offset (-20,10,0) ends up at (80,10,0).
				panelPosition += _menuVariables.WorldSeriesPanelPositionOffset[i];
				_worldSeriesPanels.TeamPanel[i].transform.localPosition = panelPosition;
				_worldSeriesPanels.TeamPanel[i].transform.localScale = _menuVariables.WorldSeriesPanelLocalSize[i];
			}
			
			// The trophy stays hidden until DrawMatchUp finds an initialized World Series.
			_menuVariables.Trophy.SetActive(false);
			_trophyIsHidden = true;
			
			//Set Animation 
			_menuVariables.AnimationController[1] = _uniformPanels.transform.FindChild("ContainerLeft").GetComponent<Animator>();
			_menuVariables.AnimationController[2] = _uniformPanels.transform.FindChild("ContainerRight").GetComponent<Animator>();
			
			_menuVariables.Title.text = UILocalization.kPostSeasonTitle;
		}
		
		//-------------------------------------------------------
		public override void Show()
		{
			base.Show();
			
			//SetBackground
			SetCommonBackgroundVisibility(true, "UIBackgroundLayer");
			
			//3D
			PlayScreenAnimation(PostSeasonVariables.eAnimationControllerType.FrontPanel, PostSeasonVariables.eAnimationList.Intro);
			
			//Rings
			PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsIntro);
			
			//Stadium
			PlayStadiumAnimation(MainMenu3dSceneVariables.eAnimationList.StadiumIdle);
			
			//Mobile screen intro
			PlayScreenAnimation(PostSeasonVariables.eAnimationControllerType.MobileGenericSection, PostSeasonVariables.eAnimationList.Intro);
			
			// The outro counters are reset after the intro clips are started, so a previous
			// OnSessionEnd no longer applies; OnSessionEnd has to be called after Show for the
			// rings outro to be counted.
			_numberOfOutroAnimations = 1;
			_currentOutroAnimationCount = 0;
			
			OnEntered();		// inherited
		}
		
		//-------------------------------------------------------
		public override void Hide()
		{
			// Input and focus are shut off before the outro starts so nothing is handled while the
			// screen animates out.
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			RemoveInputBackListener();
			RemoveInputSelectListener();
			RemoveInputGenericListener();
			
			_menuVariables.Trophy.SetActive(false);
			//3d
			PlayScreenAnimation(PostSeasonVariables.eAnimationControllerType.FrontPanel, PostSeasonVariables.eAnimationList.Outro);
			// Rings outro is played only after OnSessionEnd raised the expected count to 2, so its
			// completion is the second one counted.
			if(_numberOfOutroAnimations == 2)
			{
				//Rings
				PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsOutro);
			}
			
			//Mobile screen outro
			PlayScreenAnimation(PostSeasonVariables.eAnimationControllerType.MobileGenericSection, PostSeasonVariables.eAnimationList.Outro);
		}
		
		// Handle animation finish CBs
		//-------------------------------------------------------
		private void PlayScreenAnimation(PostSeasonVariables.eAnimationControllerType controllerType, PostSeasonVariables.eAnimationList animationType)
		{
			// The enum values are used directly as array indices into AnimationController and into
			// the clip list.
			int controllerIndex = (int)controllerType;
			int animationIndex = (int)animationType;
			
			if (_menuVariables.AnimationController != null 
				&& _menuVariables.AnimationController.Length > controllerIndex
				&& _menuVariables.AnimationController[controllerIndex] != null)
			{
				PlayAnimation(_menuVariables.AnimationController[controllerIndex], animationIndex);
			}
			else
			{
				// When the controller slot is missing, completion is reported at once, so intros
				// still enable input and outros still count toward hiding.
				OnAnimationFinished(animationType);
			}
		}
		
		private void OnAnimationFinished(PostSeasonVariables.eAnimationList clip)
		{
			switch(clip)
			{
				
			// Input listeners and focus are enabled only here, after an intro finishes, so input
			// is not processed during the intro.
			case PostSeasonVariables.eAnimationList.Intro:
				AddInputBackListener(OnBackInput);
				AddInputSelectListener(OnSelectInput);
                AddInputGenericListener(OnGenericInput);
				UIScreenViewMgr.Instance.FocusController.Activate();
				break;
				
			// Each outro completion counts; the screen is only truly hidden once the count reaches
			// _numberOfOutroAnimations.
			case PostSeasonVariables.eAnimationList.Outro:
				_currentOutroAnimationCount++;
				CheckAnimationsOutCount();
				break;
			
			// A finished side-panel intro chains into that panel's idle clip.
			case PostSeasonVariables.eAnimationList.RightPanelIntro:
				PanelIsAnimating = false;
				PlayScreenAnimation(PostSeasonVariables.eAnimationControllerType.RightPanel, PostSeasonVariables.eAnimationList.RightPanelIdle);
			break;
			
			// After a side panel animates out, all uniform panels are hidden and the bracket
			// returns to foreground mode.
			case PostSeasonVariables.eAnimationList.RightPanelOutro:
				PanelIsAnimating = false;
				for (int i = 0; i < _uniformPanels.TeamPanel.Length; i++)
				{
					_uniformPanels.TeamPanel[i].SetPanelVisibility(false);
				}
				SetCentralBracketsInForeground();
			break;
			
			case PostSeasonVariables.eAnimationList.LeftPanelIntro:
				PanelIsAnimating = false;
				PlayScreenAnimation(PostSeasonVariables.eAnimationControllerType.LeftPanel, PostSeasonVariables.eAnimationList.LeftPanelIdle);
			break;
				
			case PostSeasonVariables.eAnimationList.LeftPanelOutro:
				PanelIsAnimating = false;
				for (int i = 0; i < _uniformPanels.TeamPanel.Length; i++)
				{
					_uniformPanels.TeamPanel[i].SetPanelVisibility(false);
				}
				SetCentralBracketsInForeground();
			break;
			}
		}
		
		/// <summary>
		/// Selects which button prompt set SetPrompts builds; None is only the initial state.
		/// </summary>
		protected enum ePromptsState
		{
			None,
			FullSeasonEnd,
			PostSeasonNext,
			PostSeasonStart,
			PostSeasonEnd
		}
		
		//-------------------------------------------------------
		//					 INPUT CB's
		//-------------------------------------------------------
		private void OnBackInput(bool isDown, GameFramework.Device device)
		{
			// If we're in the uniform menu
			if (_mobileUniformMenu.IsMenuShowed)
				return;
			
			//Back
			if (isDown && device == PrimaryDevice)
				OnBackSelected();
		}
		
		/// <summary>
		/// Select is ignored while the uniform menu is open and accepted only on press from the
		/// primary device.
		/// </summary>
		private void OnSelectInput(bool isDown, GameFramework.Device device)
		{
			// If we're in the uniform menu
			if (_mobileUniformMenu.IsMenuShowed)
				return;
			
			//Continue
			if (isDown && device == PrimaryDevice)
				OnContinueSelected();
		}
		
		//-------------------------------------------------------
		public void OnSessionEnd()
		{
			// Must be called between Show and Hide, because Show resets the count to 1.
			_numberOfOutroAnimations = 2;
		}
		
		//-------------------------------------------------------
		//					 3d ANIMS
		//-------------------------------------------------------
		private void On3dSceneAnimationFinished(MainMenu3dSceneVariables.eAnimationList clip)
		{
			// Ring clips resolve synchronously: PlayRingsAnimation calls straight into this
			// method, so RingsIntro immediately chains to RingsIdle, which has no case and ends
			// the chain.
			switch(clip)
			{
			case MainMenu3dSceneVariables.eAnimationList.RingsIntro:
				PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsIdle);
			break;

			// RingsOutro resets the rings to their initial clip and then counts as an outro
			// completion.
			case MainMenu3dSceneVariables.eAnimationList.RingsOutro:
				PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsInitial);
				_currentOutroAnimationCount++;
			CheckAnimationsOutCount();
			break;
			}
		}
		
		private void CheckAnimationsOutCount()
		{
			// Equality rather than greater-or-equal means base.Hide and OnLeft run at the moment
			// the count reaches the target; e.g. with a target of 1, the first outro completion
			// hides the screen.
			if (_currentOutroAnimationCount == _numberOfOutroAnimations)
			{
				base.Hide();
				OnLeft();
			}
		}
		
		public void PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList animationType)
		{
			 // No animator is involved; the clip is treated as already finished.
			 On3dSceneAnimationFinished(animationType);
		}
		
		public void PlayStadiumAnimation(MainMenu3dSceneVariables.eAnimationList animationType)
		{
		}
		
		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
		{
			// If we're in the uniform menu
			if (_mobileUniformMenu.IsMenuShowed)
				return;
				
			// Only presses from the primary device are handled; releases and other devices are
			// ignored.
			if (isDown && device == PrimaryDevice)
			{
				switch (input)
				{
				case UIFocusController.GenericInputs.Action1:
					// The actual randomizing and uniform panel handling happen in whatever listens
					// to these dispatched UI events.
					DispatchEvent(UIEventID.eRandomizeStandings, device);
					break;
					
				case UIFocusController.GenericInputs.Action2:
					DispatchEvent(UIEventID.eShowUniformPanel, device);
				break;
				}
			}
		}
		
		//-------------------------------------
		public override void Destroy()
		{
			// Unsubscribes before clearing the reference so no later completion callbacks reach
			// this view.
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;

			// Both panel arrays are cleared with the same index, relying on them being the same
			// length as in ResolveAssets.
			for (int i = 0; i < _uniformPanels.TeamPanel.Length; i++)
			{
				_uniformPanels.TeamPanel[i].OnUniformChanged -= _onUniformChanged;
				_uniformPanels.TeamPanel[i] = null;
				_worldSeriesPanels.TeamPanel[i] = null;
			}
			
			base.Destroy();
		}

		//------------------------------------------------------
		public void DrawMatchUp(Postseason _currentPostseason)
		{
			// The World Series is fetched with league None; its ChildSeries1 is treated as the
			// American League side and ChildSeries2 as the National League side below.
			PostseasonSeries leagueSeries = _currentPostseason.GetSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0);
			PostseasonSeries ALS = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.ChampionshipSeries, 0);
			PostseasonSeries NLS = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.ChampionshipSeries, 0);
			
			PostseasonSeries ALDS1 = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.DivisionSeries, 0);
			PostseasonSeries ALDS2 = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.DivisionSeries, 1);
			
			PostseasonSeries NLDS1 = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.DivisionSeries, 0);
			PostseasonSeries NLDS2 = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.DivisionSeries, 1);
			
			PostseasonSeries AWC = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.WildCardSeries, 0);
			PostseasonSeries NWC = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.WildCardSeries, 0);
			
			// Each bracket slot is filled from its series; unresolved teams show placeholders.
			FillDataWithMatchUp(_menuVariables.AWCTeam1, _menuVariables.AWCTeam2, AWC);
			FillDataWithMatchUp(_menuVariables.ALDS1Team1, _menuVariables.ALDS1Team2, ALDS1);
			FillDataWithMatchUp(_menuVariables.ALDS2Team1, _menuVariables.ALDS2Team2, ALDS2);
			FillDataWithMatchUp(_menuVariables.ALCSTeam1, _menuVariables.ALCSTeam2, ALS);
			
			FillDataWithMatchUp(_menuVariables.NWCTeam1, _menuVariables.NWCTeam2, NWC);
			FillDataWithMatchUp(_menuVariables.NLDS1Team1, _menuVariables.NLDS1Team2, NLDS1);
			FillDataWithMatchUp(_menuVariables.NLDS2Team1, _menuVariables.NLDS2Team2, NLDS2);
			FillDataWithMatchUp(_menuVariables.NLCSTeam1, _menuVariables.NLCSTeam2, NLS);
			
			// Scores are cleared first and only refilled if the World Series is initialized and
			// has games played.
			_menuVariables.WSTeamScore1.text = string.Empty;
			_menuVariables.WSTeamScore2.text = string.Empty;
			
			eTeam alWinner = eTeam.None;
			eTeam nlWinner = eTeam.None;
			// Once a league's championship is complete, its winner's 3D logo replaces the logo
			// object under that league's icon, and the VS marker is shown.
			if (leagueSeries.ChildSeries1.IsComplete)
			{
				alWinner = leagueSeries.ChildSeries1.Winner;
				
				TeamData team = new TeamData(0, alWinner, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(alWinner),
											 UIConfig.TeamLogoPrefixPath + 
									  		ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(alWinner).Abbreviation +
									  		UIConfig.TeamSmallLogoSuffixPath,
									  		eTeamExtension.GetUniformMenuData(alWinner, _menuVariables.UniformsBank), false);
					GameObject team3DLogo = ManagerSingleton<TeamAssets>.Instance.Teams[(int)alWinner].Logo3D;
					if (_menuVariables.ALTeamIcon.transform.childCount > 0)
					{
						// Only the first child is destroyed before the new logo is added, so the
						// icon holds one logo after each redraw.
						Object.Destroy(_menuVariables.ALTeamIcon.transform.GetChild(0).gameObject);
					}
					NGUITools.AddChild(_menuVariables.ALTeamIcon, team3DLogo);
					_menuVariables.ALTeamIcon.SetActive(true);
				_menuVariables.VS.gameObject.SetActive(true);
			}
			if (leagueSeries.ChildSeries2.IsComplete)
			{
				nlWinner = leagueSeries.ChildSeries2.Winner;
				TeamData team = new TeamData(0, nlWinner, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(nlWinner),
											 UIConfig.TeamLogoPrefixPath + 
									  		ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(nlWinner).Abbreviation +
									  		UIConfig.TeamSmallLogoSuffixPath,
									  		eTeamExtension.GetUniformMenuData(nlWinner, _menuVariables.UniformsBank), false);
					GameObject team3DLogo = ManagerSingleton<TeamAssets>.Instance.Teams[(int)nlWinner].Logo3D;
					if (_menuVariables.NLTeamIcon.transform.childCount > 0)
					{
						Object.Destroy(_menuVariables.NLTeamIcon.transform.GetChild(0).gameObject);
					}
					NGUITools.AddChild(_menuVariables.NLTeamIcon, team3DLogo);
					_menuVariables.NLTeamIcon.SetActive(true);
				_menuVariables.VS.gameObject.SetActive(true);
			}
			
			// An initialized World Series shows the trophy, full-alpha backgrounds, the series
			// score and the user's game number.
			if (leagueSeries.Initialized)
			{
				_menuVariables.Trophy.SetActive(true);
				_trophyIsHidden = false;

				// Score 1 always belongs to the AL winner: if the home-field team is the NL
				// winner, this is false and score 1 reads the OtherTeam wins.
				bool wsTeam1isHomeTeam = leagueSeries.HomeFieldAdvantageTeam == alWinner;
				if (leagueSeries.GamesPlayed != 0)
				{
					_menuVariables.WSTeamScore1.text = leagueSeries.GetWins(wsTeam1isHomeTeam ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam).ToString();
					_menuVariables.WSTeamScore2.text =  leagueSeries.GetWins(wsTeam1isHomeTeam ? ePostseasonSeriesSide.OtherTeam : ePostseasonSeriesSide.HomeFieldAdvantageTeam).ToString();
				}
				else
				{
					_menuVariables.WSTeamScore1.text = string.Empty;
					_menuVariables.WSTeamScore2.text = string.Empty;
				}
				foreach (UISprite bg in _menuVariables.WorldSeriesBackground)
				{
					bg.alpha = FULL_ALPHA;
				}
				_menuVariables.WorldSeriesScoreBackground.alpha = FULL_ALPHA;
				// Set game number below trophy
				if (!_currentPostseason.IsUserQualified || _currentPostseason.IsUserEliminated)
				{
					_menuVariables.WorldSeriesGameNumber.gameObject.SetActive(false);
				}
				else
				{
					_menuVariables.WorldSeriesGameNumber.gameObject.SetActive(true);
					// For the user's own series, a finished World Series shows its last game
					// number; otherwise the next one, e.g. 3 games played passes 4 to the format.
					if (_currentPostseason.GetUserSeries().Level == ePostseasonLevel.WorldSeries
						&& _currentPostseason.GetUserSeries().IsComplete)
					{
						_menuVariables.WorldSeriesGameNumber.text = string.Format(UILocalization.kPostSeasonGameNumberFormat, _currentPostseason.GetUserSeries().GamesPlayed.ToString());
					}
					else
					{
						_menuVariables.WorldSeriesGameNumber.text = string.Format(UILocalization.kPostSeasonGameNumberFormat, (_currentPostseason.GetUserSeries().GamesPlayed + 1).ToString());
					}
				}
			}
			else
			{
				// Uninitialized World Series: the fade set is dimmed to 0.4, main backgrounds and
				// the score background become invisible, and the game number is cleared.
				foreach (UISprite bg in _menuVariables.WorldSeriesBackgroundToFade)
				{
					bg.alpha = MEDIUM_ALPHA;
				}
				foreach (UISprite bg in _menuVariables.WorldSeriesBackground)
				{
					bg.alpha = LOW_ALPHA;
				}
				_menuVariables.WorldSeriesScoreBackground.alpha = LOW_ALPHA;
				
				_menuVariables.WorldSeriesGameNumber.text = string.Empty;
			}
		}
		
		private void FillDataWithMatchUp(GameObject team1GO, GameObject team2GO, PostseasonSeries matchUpData)
		{
			eTeam team1 = eTeam.None;
			eTeam team2 = eTeam.None;
			
			// A series with child series takes its teams from the children's winners (None until
			// decided); a first-round series uses its seeded home-field and other teams.
			team1 = matchUpData.ChildSeries1 != null ? matchUpData.ChildSeries1.Winner : matchUpData.HomeFieldAdvantageTeam;
			team2 = matchUpData.ChildSeries2 != null ? matchUpData.ChildSeries2.Winner : matchUpData.OtherTeam;
			
			if (team1 != eTeam.None)
			{
				// Wins are read from whichever side the team occupies; the score is shown only
				// when the series has games played.
				FillGOWithTeamData(team1GO, matchUpData.GamesPlayed != 0, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team1), matchUpData.GetWins(matchUpData.HomeFieldAdvantageTeam == team1 ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam));
			}
			else
			{
				// A team not yet known gets placeholder values; both such calls pass false, so the
				// score label ends up empty.
				FillGOWithTeamData(team1GO, false, null, 0);
			}
			if (team2 != eTeam.None)
			{
				FillGOWithTeamData(team2GO, matchUpData.GamesPlayed != 0, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team2), matchUpData.GetWins(matchUpData.HomeFieldAdvantageTeam == team2 ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam));
			}
			else
			{
				FillGOWithTeamData(team2GO, false, null, 0);
			}
		}
		
		private void FillGOWithTeamData(GameObject teamGO, bool gameIsPlayed, CYVERATeamInfo teamInfo, int score)
		{
			// The four child objects are found by name; each component is null-checked below
			// before use.
			UISprite teamIcon = teamGO.transform.FindChild("TeamIcon").GetComponent<UISprite>();
			UILabel teamNameLabel = teamGO.transform.FindChild("TeamName").GetComponent<UILabel>();
			UILabel teamScoreLabel = teamGO.transform.FindChild("TeamScore").GetComponent<UILabel>();
			UISprite square = teamGO.transform.FindChild("BGIcon").GetComponent<UISprite>();
			if (teamInfo != null)
			{
				if (teamNameLabel != null)
					teamNameLabel.text = teamInfo.Abbreviation;
				if (teamScoreLabel != null)
					teamScoreLabel.text = gameIsPlayed ? score.ToString() : string.Empty;
				if (square != null)
				{
					square.color = teamInfo.Color;
				}
				if (teamIcon != null)
				{
					// The sprite name is built from the same prefix, abbreviation and suffix used
					// for the 3D logo team data.
					teamIcon.spriteName = UIConfig.TeamLogoPrefixPath + teamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath;
				}
			}
			else
			{
				if (teamNameLabel != null)
					teamNameLabel.text = "-";
				if (teamScoreLabel != null)
					teamScoreLabel.text = gameIsPlayed ? "-" : string.Empty;
				if (square != null)
				{
					square.color = Color.white;
				}
				if (teamIcon != null)
				{
					teamIcon.spriteName = string.Empty;
				}
			}
		}
		
		public void SetUniformPanelVisibility(bool visible)
		{
			if (visible)
			{
				// Opening hides the mobile objects listed for the uniform menu; they are shown
				// again in OnMobileUniformSelected.
				OnShowUniformMenu(false);
				
				SetCommonBackgroundVisibility(false, "UIBackgroundLayer");
				
				TeamSide side = _nextMatchIsHome ? TeamSide.Home : TeamSide.Away;
				bool isHomeUniform = side == TeamSide.Home;
				Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason;
				// Keeps the stored uniform in line with the match side: a home match turns a
				// stored Away into Home and vice versa; any other uniform type is left as is.
				if (isHomeUniform && postSeason.LastUniformType == eUniformType.Away)
				{
					postSeason.LastUniformType = eUniformType.Home;
				}
				else if (!isHomeUniform && postSeason.LastUniformType == eUniformType.Home)
				{
					postSeason.LastUniformType = eUniformType.Away;
				}

				SetCentralBracketsInBackground();
				// Uses _teamData, so SetInfo must have been called first.
				_mobileUniformMenu.Show(side, _teamData.Team, postSeason.LastUniformType);
			}
			else
			{
				SetCommonBackgroundVisibility(true, "UIBackgroundLayer");
				// Closing only hides the 3D uniform panels and returns the bracket to foreground
				// mode; it does not restore the mobile objects.
				for (int i = 0; i < _uniformPanels.TeamPanel.Length; i++)
				{
					_uniformPanels.TeamPanel[i].SetPanelVisibility(visible);
				}
				SetCentralBracketsInForeground();
			}
		}
		
		private void SetCentralBracketsInBackground()
		{
			_menuVariables.CentralBrackets.depth = kPanelDepthBackground;
			// The layer of the front panel is switched through a scene-wide name lookup, so only
			// one object should carry that name.
			_menuVariables.CentralBrackets.gameObject.SetActive(false);		// refresh depth
			_menuVariables.CentralBrackets.gameObject.SetActive(true);
			_worldSeriesPanels.gameObject.SetActive(false);
			_menuVariables.Trophy.SetActive(false);
			GameObject.Find("PostSeasonFrontPanel").layer = LayerMask.NameToLayer("UI");
		}
		
		private void SetCentralBracketsInForeground()
		{
			_menuVariables.CentralBrackets.depth = kPanelDepthForeground;
			_menuVariables.CentralBrackets.gameObject.SetActive(false);		// refresh depth
			_menuVariables.CentralBrackets.gameObject.SetActive(true);
			_worldSeriesPanels.gameObject.SetActive(true);
			// The trophy comes back only if DrawMatchUp had shown it.
			if (!_trophyIsHidden)
			{
				_menuVariables.Trophy.SetActive(true);
			}
			GameObject.Find("PostSeasonFrontPanel").layer = LayerMask.NameToLayer("UIForeground");
		}

		public void SetInfo(TeamData teamData, bool isHome, TeamPanel.UniformChanged callback, bool canRandomizeMatchup, bool finalState, bool isFullSeason)
		{
			// The shuffle button is shown only when randomizing the matchup is allowed.
			_menuVariables.ShuffleMobileButton.SetActive(canRandomizeMatchup);
			
			// In the final state the play label switches to the end text, full-season or
			// standalone; otherwise it reads the localized play label.
			if (finalState)
			{
				if (isFullSeason)
				{
					_menuVariables.MobilePlayNextGame.text = UILocalization.kPostSeasonPromptsEndFull;
				}
				else
				{
					_menuVariables.MobilePlayNextGame.text = UILocalization.kPostSeasonPromptsEndStandalone;
				}
			}
			else
			{
				_menuVariables.MobilePlayNextGame.text = Localization.instance.Get("PlayLabel");
			}

			// Stored for later use by the uniform menu and by OnMobileUniformSelected.
			_teamData = teamData;
			_nextMatchIsHome = isHome;
			_onUniformChanged = callback;
			Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason;
			// Same Home/Away sync as in SetUniformPanelVisibility, done up front so the stored
			// uniform matches the next match.
			if (isHome && postSeason.LastUniformType == eUniformType.Away)
			{
				postSeason.LastUniformType = eUniformType.Home;
			}
			else if (!isHome && postSeason.LastUniformType == eUniformType.Home)
			{
				postSeason.LastUniformType = eUniformType.Away;
			}
			for (int i = 0; i < _uniformPanels.TeamPanel.Length; i++)
			{
				// The callback is attached to each uniform panel; Destroy detaches the stored one.
				_uniformPanels.TeamPanel[i].OnUniformChanged += callback;
			}
		}
		
		private void SetPrompts(ePromptsState promptsState)
		{
			// Rebuilding is skipped when the state is unchanged, so repeated calls do not clear
			// and re-add the same prompts.
			if (_promptsState != promptsState)
			{
				_promptsState = promptsState;
				_promptsBar.RemoveAllPrompts();
				
				// Every state gets the back prompt on the left; the switch adds the right-side
				// prompts.
				_promptsBar.Add(UIButtonPrompts.PromptType.eB_Button, UILocalization.kPromptBack, UIButtonPrompts.PromptSide.eLeft);
				
				switch (promptsState)
				{
				case ePromptsState.PostSeasonStart:
					_promptsBar.Add(UIButtonPrompts.PromptType.eA_Button, UILocalization.kPostSeasonPromptsPlayFirst, UIButtonPrompts.PromptSide.eRight);
					_promptsBar.Add(UIButtonPrompts.PromptType.eX_Button, UILocalization.kPostSeasonPromptsRandomize, UIButtonPrompts.PromptSide.eRight);
					_promptsBar.Add(UIButtonPrompts.PromptType.eY_Button, UILocalization.kPostSeasonPromptsUniform, UIButtonPrompts.PromptSide.eRight);
				break;
				
				case ePromptsState.PostSeasonNext:
					_promptsBar.Add(UIButtonPrompts.PromptType.eA_Button, UILocalization.kPostSeasonPromptsPlayNext, UIButtonPrompts.PromptSide.eRight);
					_promptsBar.Add(UIButtonPrompts.PromptType.eY_Button, UILocalization.kPostSeasonPromptsUniform, UIButtonPrompts.PromptSide.eRight);
				break;
				
				case ePromptsState.PostSeasonEnd:
					_promptsBar.Add(UIButtonPrompts.PromptType.eA_Button, UILocalization.kPostSeasonPromptsEndStandalone, UIButtonPrompts.PromptSide.eRight);
				break;
				
				case ePromptsState.FullSeasonEnd:
					_promptsBar.Add(UIButtonPrompts.PromptType.eA_Button, UILocalization.kPostSeasonPromptsEndFull, UIButtonPrompts.PromptSide.eRight);
				break;
				}
			}
		}
		
        private void OnMobileUniformSelected(int uniformIndex)
        {
			// Restores the mobile objects hidden when the menu opened, then reports the choice
			// through the stored callback with a null panel.
			OnShowUniformMenu(true);
			_onUniformChanged(null, uniformIndex);
        }

		private void OnShowUniformMenu(bool show)
		{
			// Toggles each listed object together: false while the uniform menu is open, true
			// after a uniform is chosen.
			foreach (GameObject go in _menuVariables.MobileGameObjectToHideOnUniformMenu)
			{
				go.SetActive(show);
			}
		}
	}
}
