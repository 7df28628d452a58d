/*
 * Drives the loading screen shown between menus and a match, in one of two layouts: a versus
 * layout with both teams' panels and, in postseason or All-Star situations, a series score and
 * league logo, or a plain layout with the panels hidden. Show picks the layout, fills it from the
 * global game setup and the main user's season progress, and then calls OnEntered. Hide in the
 * versus layout starts three outro animations, and only when all three have reported back through
 * OnAnimationFinished does HidePanelAfterOutroAnim call base.Hide and OnLeft. ResolveAssets must
 * run before Show or Hide, because it sets _menuVariables, _teamPanels and the left and right
 * animators that the other methods use.
 */
using UnityEngine;
using System;

namespace Game
{	
	public class LoadingView: UIScreenView
	{		
		//***********************************************************************
		// PROTECTED - CONSTS
		//***********************************************************************
		protected const float FULL_ALPHA = 1.0f;

		//***********************************************************************
		// PRIVATE ATTRIBUTES
		//***********************************************************************
		private Vector3 _defaultIconPosition;

		//***********************************************************************
		// PROTECTED ATTRIBUTES
		//***********************************************************************
		protected LoadingVariables _menuVariables = null;
		/// <summary>
		/// Starts as the constructor's request; Show narrows it, and Hide reads it to choose
		/// between the animated and the immediate exit.
		/// </summary>
		bool _showVersusInfo = false;
		/// <summary>
		/// Counts outro clips that have finished since the last Show; HidePanelAfterOutroAnim runs
		/// when it reaches 3.
		/// </summary>
		uint _animOutFinishCount = 0;
		protected TeamUniformPanels _teamPanels = null;
		protected eGameMode _currentGameMode;
		
		//***********************************************************************
		// PUBLIC METHODS
		//***********************************************************************
		public LoadingView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj, bool showVS) : base(uiScreenId, prefab, destObj)
		{
			_showVersusInfo = showVS;
		}

		public override void Show()
		{
			base.Show();

			// If we are on the main menu, turn off the stadium's directional light.
			GameObject stadium = GameObject.FindGameObjectWithTag("MainMenusStadium");
			if( stadium != null )
			{
				MainMenu3dSceneVariables c3dSceneVariables = stadium.GetComponent<MainMenu3dSceneVariables>();
				if( c3dSceneVariables != null )
				{
					c3dSceneVariables.EnableDirectinalLight( false );
				}
			}

			ScreenWipe.DestroyWipeScreenObject();
			SetCommonBackgroundVisibility(false, "UIBackgroundLayer");

			SetBackgroudAlpha(FULL_ALPHA);
			// Versus info is kept only when it was requested and at least one side is not
			// AI-controlled; with two AI sides the plain layout is used.
			_showVersusInfo = _showVersusInfo && (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(TeamSide.Home).Device != GameFramework.Device.Ai || ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(TeamSide.Away).Device != GameFramework.Device.Ai);
			_animOutFinishCount = 0;
						
			SetLoadingText();
			if (_showVersusInfo)
			{
				_menuVariables.VersusBackground.SetActive(true);
				_menuVariables.CommonBackground.color = new Color(1.0f, 1.0f, 1.0f);

				GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
				eTeam[] teams =  { gameSetup.GetTeam(TeamSide.Home), gameSetup.GetTeam(TeamSide.Away) };
				// Panel 0 always shows Player1's side. For example, if Player1 is the away user,
				// sides is {Away, Home}, so panel 0 gets the away team. teams is indexed by
				// (int)side, which relies on Home and Away casting to 0 and 1.
				TeamSide[] sides = ( gameSetup.GetUser(PlayingUser.Player1) ==   gameSetup.GetUser(TeamSide.Home) ? new TeamSide[] { TeamSide.Home, TeamSide.Away } :  new TeamSide[] { TeamSide.Away, TeamSide.Home });

				for (int i = 0; i < 2; ++i)
				{
					TeamSide side = sides[i];											
					TeamData data = new TeamData(0, teams[(int)side], ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teams[(int)side]), UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teams[(int)side]).Abbreviation + UIConfig.TeamSmallLogoSuffixPath, null, false);
					_teamPanels.TeamPanel[i].SetPanelVisibility(true);
					_teamPanels.TeamPanel[i].SetDescription(data);	
					_teamPanels.TeamPanel[i].SetTeamSide(side);
					_teamPanels.TeamPanel[i].SetPlayerNameVisibility(false);
				}

				_currentGameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
				// An All-Star game is only possible in an unfinished season whose next game is
				// flagged as the All-Star game.
				bool isAllStarGame = _currentGameMode == eGameMode.Season && !ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Completed && ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.NextIsAllStarGame;

				// Series score and league logo appear after a season is completed (its
				// postseason), before an All-Star game, or in standalone postseason mode;
				// otherwise both stay hidden.
				if ((_currentGameMode == eGameMode.Season && ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Completed) || isAllStarGame || _currentGameMode == eGameMode.Postseason)
				{					
					SetSeriesInfoVisibility(true);
					SetSeriesInfo(isAllStarGame);

					SetLeagueLogoVisibility(true);
					SetLeagueLogo(isAllStarGame);
				}
				else
				{	
					SetSeriesInfoVisibility(false);
					SetLeagueLogoVisibility(false);
				}

				// The default position is saved so that Hide can restore it after the indicator is
				// moved for the versus layout.
				_defaultIconPosition = _menuVariables.LoadingIndicator.transform.position;
				// Places the indicator at 65% of the background's first world corner's y. For
				// example, a corner y of -1.0 gives -0.65.
				float newYPos = _menuVariables.CommonBackground.worldCorners[0].y * 0.65f;
				_menuVariables.LoadingIndicator.transform.position = new Vector3(_menuVariables.LoadingIndicator.transform.position.x, newYPos, _menuVariables.LoadingIndicator.transform.position.z);
			}
			else // do common loading 
			{				
				_menuVariables.VersusBackground.SetActive(false);

				_menuVariables.CommonBackground.color = new Color(1.0f, 1.0f, 1.0f);

				for (int i = 0; i < 2; ++i)
				{					
					_teamPanels.TeamPanel[i].SetPanelVisibility(false);
				}
			}

			// Specific for the "hub" type loading screens. eg: Xbox.
			foreach (var o in _menuVariables.ActivateOnlyOnVersusScreen)
			{
				// These objects follow the final versus flag, so they are hidden whenever Show
				// fell back to the plain layout.
				o.SetActive(_showVersusInfo);
			}			
       
			_menuVariables.LoadingIndicator.gameObject.SetActive(true);

	        OnEntered();
		}

		public override void Hide()
		{			
			SetBackgroudAlpha(FULL_ALPHA);

			// The versus layout leaves through animation. base.Hide and OnLeft are deferred until
			// OnAnimationFinished has counted all three outros.
			if (_showVersusInfo)
			{
				_menuVariables.LoadingIndicator.gameObject.SetActive(false);
				_menuVariables.LoadingIndicator.transform.position = _defaultIconPosition;
				RemoveInputGenericListener();
				RemoveInputBackListener();
				RemoveInputSelectListener();
				SetSeriesInfoVisibility(false);
				SetLeagueLogoVisibility(false);
				_menuVariables.Trophy.SetActive(false);
				UIScreenViewMgr.Instance.FocusController.Deactivate();

				PlayScreenAnimation(LoadingVariables.eAnimationControllerType.LeftPanel,  LoadingVariables.eAnimationList.LeftPanelOutro);
				PlayScreenAnimation(LoadingVariables.eAnimationControllerType.RightPanel, LoadingVariables.eAnimationList.RightPanelOutro);
				// If any of these controllers is missing, PlayScreenAnimation reports the clip as
				// finished right away, so the count still reaches 3.
				PlayScreenAnimation(LoadingVariables.eAnimationControllerType.FrontPanel, LoadingVariables.eAnimationList.Outro);
			}
			else
			{
				base.Hide();
				for (int i = 0; i < 2; ++i)
				{					
					_teamPanels.TeamPanel[i].SetPanelVisibility(false);
				}
				// The plain layout has no outro, so the screen hides and signals OnLeft at once.
				OnLeft();
			}
		}
		
		protected override void Init()
		{
			base.Init();
		}

		protected override void ResolveAssets()
		{	
			_menuVariables = uiObject.GetComponent<LoadingVariables>();
			_menuVariables.Trophy.SetActive(false);
			// The team panels are instantiated under the Loading3DPanel child and their scale is
			// reset to one after attaching.
			Transform panel = uiObject.transform.FindChild("Loading3DPanel");
			_teamPanels = Utilities.CreateAndAttachToObject<TeamUniformPanels>(_menuVariables.TeamPanelsPrefab, panel);
			_teamPanels.gameObject.transform.localScale = Vector3.one;
			// The left and right outro animators live on the instantiated panels, so they are
			// filled in here rather than by the prefab's references.
			_menuVariables.AnimationController[(int)LoadingVariables.eAnimationControllerType.LeftPanel]  = _teamPanels.gameObject.transform.FindChild("ContainerLeft").GetComponent<Animator>();
			_menuVariables.AnimationController[(int)LoadingVariables.eAnimationControllerType.RightPanel] = _teamPanels.gameObject.transform.FindChild("ContainerRight").GetComponent<Animator>();


			// Destroy unsubscribes this handler before clearing _menuVariables; keep the two in
			// step.
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
			
			for (int i = 0; i < _teamPanels.TeamPanel.Length; ++i)
			{
				// Panels start hidden and not flagged ready until Show decides the layout.
				_teamPanels.TeamPanel[i].SetReadyFlag(false, false);
				_teamPanels.TeamPanel[i].SetPanelVisibility(false);
			}
		}

		public override void Destroy()
		{			
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;
			base.Destroy();
		}

		public void SetBackgroudAlpha(float alpha)
		{
			if (_menuVariables.background != null)
			{
				_menuVariables.background.alpha = alpha;
			}
		}

		public void ShowPanels(bool show)
		{
			// This null check lets the method run before ResolveAssets has created the panels, but
			// the loop below still needs _menuVariables.
			if (_teamPanels != null)
			{
				for (int i = 0; i < 2; ++i)
				{
					_teamPanels.TeamPanel[i].SetPanelVisibility(show);
				}
			}
			// Specific for the "hub" type loading screens. eg: Xbox.
			foreach (var o in _menuVariables.ActivateOnlyOnVersusScreen)
			{
				o.SetActive(show);
			}
		}
		
		private void SetLeagueLogoVisibility(bool isVisible)
		{			
			_menuVariables.LeagueLogo.gameObject.SetActive(isVisible);		
		}

		private void SetLeagueLogo(bool isAllStarGame)
		{			
			if (isAllStarGame)
			{
				_menuVariables.LeagueLogo.spriteName = _menuVariables.AllStarGameSpriteName;
				return;
			}

			// Standalone postseason mode keeps its bracket separately from the season's own
			// postseason.
			Postseason postseason = (_currentGameMode == eGameMode.Postseason ? ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason : ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason);
			PostseasonSeries userSeries = postseason.GetUserSeries();
			// Each level maps to one sprite, and division and championship levels also depend on
			// the league. A league other than American or National, or a level with no case here,
			// leaves the previous sprite in place.
			switch (userSeries.Level)
			{
				case ePostseasonLevel.WildCardSeries:
					_menuVariables.LeagueLogo.spriteName = _menuVariables.WildCardSpriteName;
					break;

				case ePostseasonLevel.DivisionSeries:
					if (userSeries.League == eLeague.American)
					{
						_menuVariables.LeagueLogo.spriteName = _menuVariables.AlDivisionSeriesSpriteName;
					}
					else if (userSeries.League == eLeague.National)
					{
						_menuVariables.LeagueLogo.spriteName = _menuVariables.NlDivisionSeriesSpriteName;
					}
					break;

				case ePostseasonLevel.ChampionshipSeries:
					if (userSeries.League == eLeague.American)
					{
						_menuVariables.LeagueLogo.spriteName = _menuVariables.AlChampionshipSeriesSpriteName;
					}
					else if (userSeries.League == eLeague.National)
					{
						_menuVariables.LeagueLogo.spriteName = _menuVariables.NlChampionshipSeriesSpriteName;
					}
					break;

				case ePostseasonLevel.WorldSeries:
					_menuVariables.LeagueLogo.spriteName = _menuVariables.WorldSeriesSpriteName;
					// Only the World Series shows the trophy; Hide and ResolveAssets turn it off
					// again.
					_menuVariables.Trophy.SetActive(true);
					break;
			}
		}

		private void SetSeriesInfoVisibility(bool isVisible)
		{
			_menuVariables.ScorePanel.SetActive(isVisible);
		}

		private void SetSeriesInfo(bool isAllStarGame)
		{
			if (isAllStarGame)
			{
				SetSeriesInfoVisibility(false);
				return;
			}

			Postseason postseason = (_currentGameMode == eGameMode.Postseason ? ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason : ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason);
			PostseasonSeries userSeries = postseason.GetUserSeries();
			
			// With no active series there is nothing to show, so the score panel is hidden even
			// though Show turned it on.
			if (userSeries.Level == ePostseasonLevel.None)
			{
				SetSeriesInfoVisibility(false);
				return;
			}


			// The next game's number is the count of games played plus one. For example, two games
			// played passes "3" to the format.
			_menuVariables.GameNumber.text = string.Format(UILocalization.kPostSeasonGameNumberFormat, (userSeries.GamesPlayed + 1).ToString());
			for (int i = 0; i < 2; ++i)
			{				
				PlayingUser user = (PlayingUser)i;
				// Label i shows the wins of the team played by user i, which matches the panel
				// order chosen in Show.
				TeamSide side = (TeamSide)(ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(user) == ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(TeamSide.Home) ? TeamSide.Home : TeamSide.Away);
				eTeam team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(side);
				_menuVariables.TeamScore[i].text = userSeries.GetWins(team).ToString();
			}
		}


		private void PlayScreenAnimation(LoadingVariables.eAnimationControllerType controllerType, LoadingVariables.eAnimationList animationType)
		{
			int controllerId = (int)controllerType;
			int animationId = (int)animationType;


			// The clip id is handed to PlayAnimation only when the controller slot exists and is
			// filled.
			if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerId && _menuVariables.AnimationController[controllerId] != null)
			{
				PlayAnimation(_menuVariables.AnimationController[controllerId], animationId);
			}
			else
			{
				// if there's not animation controller just call OnAnimationFinished so the screen will change.
				OnAnimationFinished(animationType);
			}
		}


		//
		// OnAnimationFinished
		//
		private void OnAnimationFinished(LoadingVariables.eAnimationList clip)
		{
			// An Intro finishing moves the front panel to its Static clip; each of the three outro
			// clips adds one to the count.
			switch (clip)
			{
				case LoadingVariables.eAnimationList.Intro:
					PlayScreenAnimation(LoadingVariables.eAnimationControllerType.FrontPanel, LoadingVariables.eAnimationList.Static);
					break;
				case LoadingVariables.eAnimationList.Outro:
				case LoadingVariables.eAnimationList.LeftPanelOutro:
				case LoadingVariables.eAnimationList.RightPanelOutro:
					_animOutFinishCount += 1;
					break;
			}

			// The threshold must equal the number of outro clips started in Hide.
			if (_animOutFinishCount == 3) // IMPORTANT!!! Need to change this number if we add another animation to the outro
			{
				HidePanelAfterOutroAnim();
			}
		}

		private void HidePanelAfterOutroAnim()
		{
			for (int i = 0; i < 2; ++i)
			{
				// The panels are hidden before base.Hide, and OnLeft runs last, once the screen is
				// gone.
				_teamPanels.TeamPanel[i].SetPanelVisibility(false);
			}
			base.Hide ();
			OnLeft();
		}

		private void SetLoadingText()
		{
			// English is the default; only French and Spanish system languages pick another text.
			string loadingText = _menuVariables.EnglishLoadingText;
			SystemLanguage currentLanguage = Application.systemLanguage;
			switch(currentLanguage)
			{
				case SystemLanguage.English:
					loadingText = _menuVariables.EnglishLoadingText;
					break;
				case SystemLanguage.French:
					loadingText = _menuVariables.FrenchLoadingText;
					break;
				case SystemLanguage.Spanish:
					loadingText = _menuVariables.SpanishLoadingText;
					break;
			}
			_menuVariables.LoadingLabel.text = loadingText;
		}	
	}
}
