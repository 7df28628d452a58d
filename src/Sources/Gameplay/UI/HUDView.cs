/*
 * Drives the in-game heads-up display of a baseball match: score panel, inning and count, outs,
 * event lines, batter and pitcher cards, minimap runners, cutscene overlays and the touch control
 * layouts, all reached through the HUDVariables component that ResolveAssets finds on the screen's
 * object. Most visible changes go through PlayScreenAnimation, and OnAnimationFinished completes
 * them when an out clip ends: it deactivates panels, applies pending batter data or count text,
 * and swaps the score-panel box before playing the matching in clip. Many setters first forward
 * the same call to the other peers through a named RPC when the game is online and this client is
 * not a network observer, and then apply the change locally. Game state is read from singletons
 * such as BallGameModel, GlobalData and CameraManager. A few fields carry state between calls: the
 * pending count text, the stored box and map flags, the pending batter card and the children
 * hidden by SetHudVisibility.
 */
using GameFramework;
using UnityEngine;
using System;
using System.Collections.Generic;

/// @file HUDView.cs
/// @namespace Game
/// @ingroup UI
/// 
/// ## Description
/// 
/// The HUDView is one of the UIScreens. It handles the HUD
/// 
namespace Game
{
    /// In-game heads-up display screen.
    public class HUDView : UIScreenView
    {
        #region VARIABLES

        /// <summary>
        /// Upper bound for the strike digit in the count text; SetBatterStrikeScore clamps to it,
        /// so a strike value of 3 still shows as 2.
        /// </summary>
        private const uint kUiMaxStrikeCount = 2;
        /// <summary>
        /// Upper bound for the ball digit in the count text; SetBatterBallScore clamps to it, so a
        /// ball value of 4 still shows as 3.
        /// </summary>
        private const uint kUiMaxBallCount = 3;
        /// <summary>
        /// Set in ResolveAssets and set to null in Destroy. Nearly every method dereferences it
        /// without a check, so calls must fall between those two.
        /// </summary>
        protected HUDVariables _menuVariables;
        /// <summary>
        /// Tracker component cached in ResolveAssets. It stays null when HUDVariables has no
        /// OffCameraPlayerTracker, and SetFocusedFielder then only sends its RPC.
        /// </summary>
        private UIObjectTracker _offCameraPlayerTracker;
        /// <summary>
        /// Children of HudStandardMode that SetHudVisibility(false) deactivated, in the order they
        /// were hidden. SetHudVisibility(true) reactivates and removes them. While the list has
        /// entries, SetBattingOrPitchingMobileInputVisibility shows no controls.
        /// </summary>
        private List<GameObject> _childrenHidden = new List<GameObject>();

        /// <summary>
        /// Public flag that OnAnimationFinished resets to false when the EventLine1Out clip ends.
        /// </summary>
        public bool OutMessageIsPlaying = false;

        /// <summary>
        /// While true, EnableHudCutscene keeps the standard HUD off even after the cutscene ends.
        /// EnableScreenWipe(false) resets it.
        /// </summary>
        public bool HomeRunScreenWipe = false;
        /// <summary>
        /// Last catch state given to SetMinimapMobileInputVisibility. SetHudVisibility(true) reuses
        /// it to rebuild the fielding layout, and showing batting or pitching input resets it to
        /// false.
        /// </summary>
        private bool _ballHasBeenCaught = false;
        /// <summary>
        /// The four trackers built by CreateMiniMapRunners; a tracker whose Runner is null is a
        /// free slot for UpdateRunnerTrackers.
        /// </summary>
        private List<UIRunnerTracker> _runnerTrackers;

        /// <summary>
        /// Wanted visibility of the default box, stored by SetScorePanelDefaultBoxVisibility and
        /// applied through SetScorePanelBox once the BoxIconsOut clip ends.
        /// </summary>
        private bool _defaultBoxIsVisible = false;
        /// <summary>
        /// Whether the map may replace the default box, stored and applied together with
        /// _defaultBoxIsVisible.
        /// </summary>
        private bool _canShowMap = false;
        private bool _showPitchSpeed = false;
        /// <summary>
        /// Pending text for the bottom-right score-panel label, shared by the ball, strike and
        /// pitch-speed setters. It reaches the label only when the ScorePanelBottomRightTextOut
        /// clip ends or when UpdateBatterBallStrikeScore is called.
        /// </summary>
        private string _scorePanelBottomRightText;

        /// <summary>
        /// Batter card data waiting for the current card's out animation to end.
        /// SetCurrentBatterInformations fills it and UpdateBatterInformation copies it into the
        /// card.
        /// </summary>
        private BatterInformation _nextBatterInformationToShow = null;
        #endregion

        #region CONSTRUCTORS
        /// Constructor
        public HUDView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Looks up the BallGameModel singleton on every access rather than keeping a reference.
        /// </summary>
        private BallGameModel _model { get { return ManagerSingleton<BallGameModel>.Instance; } }
        #endregion

        #region PUBLIC_METHODS
        public override void Show()
        {
            base.Show();
            // The listener is added here and removed in Hide, so OnGenericInput only receives
            // input while the HUD is shown.
            AddInputGenericListener(OnGenericInput);

            OnEntered();
        }

        private readonly UnityEngine.Vector3 kBatterPanelLeftPos = new UnityEngine.Vector3(62.0f, 92.0f, 0.0f);
        private readonly UnityEngine.Vector3 kBatterPanelRightPos = new UnityEngine.Vector3(-380.0f, 92.0f, 0.0f);
        /// <summary>
        /// Records whether batting or pitching touch controls were last requested visible. Focus
        /// uses it to restore them, and SetMinimapMobileInputVisibility clears it.
        /// </summary>
        private bool _battingOrPitchingInputShowed = false;

        public override void Hide()
        {
            base.Hide();
            // Mirrors Show: the input listener goes away before OnLeft runs.
            RemoveInputGenericListener();

            OnLeft();
        }

        /// Changes view to focused
        public override void Focus()
        {
            base.Focus();

            // After regaining focus, the controls come back only if they were showing before and
            // the model reports a valid substitution timing.
            if (_battingOrPitchingInputShowed && ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming)
            {
                SetBattingOrPitchingMobileInputVisibility(_battingOrPitchingInputShowed);
            }

            // Hides the shared background on the named layer while the HUD has focus; Unfocus
            // shows it again.
            SetCommonBackgroundVisibility(false, "UIMenuLayer1");
        }

        /// Changes view to unfocused
        public override void Unfocus()
        {
            base.Unfocus();
            SetCommonBackgroundVisibility(true, "UIMenuLayer1");
        }

        /// Initializes the view
        protected override void Init()
        {
            base.Init();

            _menuVariables.BuildVersion.text = "Build 0.1.140210.07";

            // The HUD starts with both side cameras, the cutscene bars, the cutscene text and
            // cutscene mode switched off, and with no out dots lit.
            SetRightSideCameraVisibility(false);
            SetLeftSideCameraVisibility(false);

            _menuVariables.CutsceneTopBlackBar.enabled = false;
            _menuVariables.CutsceneBottomBlackBar.enabled = false;
            _menuVariables.CutsceneEventText.enabled = false;
            _menuVariables.HudCutsceneMode.SetActive(false);

            // SetOutCount can also send an RPC when online; its IsValid check guards the
            // CameraManager access during this early call.
            SetOutCount(0);

            for (int lineNum = 0; lineNum < 3; ++lineNum)
            {
                SetGameEventMessage(string.Empty, (GameEventLine)lineNum);
                SetGameEventVisibility(false, (GameEventLine)lineNum, false);
            }
        }

        /** Resolve And Register assets */
        protected override void ResolveAssets()
        {
            // uiObject must carry a HUDVariables component. The next two lines put the override
            // animators into the mobile batter and pitcher info slots, so PlayScreenAnimation
            // drives those for these controller types.
            _menuVariables = uiObject.GetComponent<HUDVariables>();
            _menuVariables.AnimationController[(int)HUDVariables.eAnimationControllerType.MobileBatterInfo] = _menuVariables.MobileBatterInfoAnimatorOverride;
            _menuVariables.AnimationController[(int)HUDVariables.eAnimationControllerType.MobilePitcherInfo] = _menuVariables.MobilePitcherInfoAnimatorOverride;

            // Both named panels are looked up as direct children of the root and switched off at
            // load.
            Transform child3DPanel = uiObject.transform.FindChild("HUD3DPanel");
            Transform childBgPanel = uiObject.transform.FindChild("HUDBgPanel");

            child3DPanel.gameObject.SetActive(false);
            childBgPanel.gameObject.SetActive(false);


            // Subscribed once here; Destroy removes the subscription before it releases
            // _menuVariables.
            _menuVariables.OnAnimationFinished += OnAnimationFinished;

            _menuVariables.RBIChallengeComplete.text = UILocalization.kRBIChallengeCompleted;
            _menuVariables.Unlocked.text = UILocalization.kUnlocked;

            // Adds a UIObjectTracker to the off-camera tracker object only if it has none, then
            // caches it, so a second load reuses the same component.
            if (_menuVariables.OffCameraPlayerTracker != null)
            {
                if (_menuVariables.OffCameraPlayerTracker.cachedGameObject.GetComponent<UIObjectTracker>() == null)
                {
                    _menuVariables.OffCameraPlayerTracker.cachedGameObject.AddComponent<UIObjectTracker>();
                }

                _offCameraPlayerTracker = _menuVariables.OffCameraPlayerTracker.cachedGameObject.GetComponent<UIObjectTracker>();
            }
        }

        /// <summary>
        /// Out ids past the end of OutDots, and null entries, are ignored, so SetOutCount can pass
        /// any loop index safely within the array length.
        /// </summary>
        private void SetOutCircleVisibility(int outId, bool isVisible)
        {
            UISprite[] outDots = _menuVariables.OutDots;

            if (outId < outDots.Length && outDots[outId] != null)
            {
                outDots[outId].enabled = isVisible;
            }
        }

        /// Destroys the view and its content
        /// - Call this method when the view is destroy
        public override void Destroy()
        {
            // Unsubscribes before releasing the variables so the component stops calling back into
            // this view once it is destroyed.
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;

            _menuVariables = null;
            base.Destroy();
        }

        /// Sets the visibility state of the RightSideCamera
        public void SetRightSideCameraVisibility(bool isVisible)
        {
            // The camera object's active state follows isVisible directly, with no animation and
            // no RPC.
            _menuVariables.RightSideCamera.SetActive(isVisible);
        }

        /// Sets the visibility state of the LeftSideCamera
        public void SetLeftSideCameraVisibility(bool isVisible)
        {
            _menuVariables.LeftSideCamera.SetActive(isVisible);
        }

        /// Sets the scorePanels team visibility
        public void SetScorePanelVisibility(bool isVisible)
        {
            // Shared pattern for the networked setters: in an online game a client that is not a
            // network observer forwards the call by RPC name to the other peers through the camera
            // manager's networkView, then applies it locally. Observers only apply it locally.
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetScorePanelVisibility", RPCMode.Others, isVisible);
            }

            _menuVariables.ScorePanel.SetActive(isVisible);

            // The in or out clip is chosen after the panel's active state has been set.
            if (isVisible)
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanel, HUDVariables.eAnimationList.ScorePanelIn);
            }
            else
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanel, HUDVariables.eAnimationList.ScorePanelOut);
            }
        }

        /// Sets the scorePanels team visibility
        public void SetScoreUpdaterVisibility(bool isVisible, bool justHitHomeRun)
        {
            // Same RPC forwarding as SetScorePanelVisibility, with both flags passed on.
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetScoreUpdaterVisibility", RPCMode.Others, isVisible, justHitHomeRun);
            }

            // justHitHomeRun picks the cutscene score updater instead of the standard one. Showing
            // activates the chosen object and plays its in clip. Hiding only plays the out clip,
            // and OnAnimationFinished deactivates the updater when TopScorePanelOut ends.
            if (isVisible)
            {
                if (justHitHomeRun)
                {
                    _menuVariables.CutsceneScoreUpdater.SetActive(true);
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.CutsceneTopScorePanel, HUDVariables.eAnimationList.TopScorePanelIn);
                }
                else
                {
                    _menuVariables.ScoreUpdater.SetActive(true);
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.TopScorePanel, HUDVariables.eAnimationList.TopScorePanelIn);
                }
            }
            else
            {
                if (justHitHomeRun)
                {
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.CutsceneTopScorePanel, HUDVariables.eAnimationList.TopScorePanelOut);
                }
                else
                {
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.TopScorePanel, HUDVariables.eAnimationList.TopScorePanelOut);
                }
            }
        }

        /// Sets the scoreBoard visibility
        public void SetScoreBoardVisibility(bool isVisible)
        {
            // Both team rows are refreshed on every call, including when the scoreboard is being
            // hidden. Rows are indexed by casting TeamSide to int.
            _menuVariables.ScoreBoard.SetActive(isVisible);

            //away
            BattingResults awayBatterResults = _model.AwayLineupCard.GetTotalBattingResults();

            _menuVariables.ScoreBoardData[(int)TeamSide.Away].Hits.text = awayBatterResults.Hits.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].Errors.text = _model.AwayLineupCard.GetTotalFieldingResults().Errors.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].AtBats.text = awayBatterResults.AtBats.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].Doubles.text = awayBatterResults.Doubles.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].Triples.text = awayBatterResults.Triples.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].HomeRuns.text = awayBatterResults.Homeruns.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].StolenBases.text = awayBatterResults.StolenBases.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].Walks.text = awayBatterResults.Walks.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Away].StrikeOuts.text = awayBatterResults.StrikeOuts.ToString();

            //home
            BattingResults homeBatterResults = _model.HomeLineupCard.GetTotalBattingResults();

            _menuVariables.ScoreBoardData[(int)TeamSide.Home].Hits.text = homeBatterResults.Hits.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].Errors.text = _model.Score.GetTotalErrors(TeamSide.Home).ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].AtBats.text = homeBatterResults.AtBats.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].Doubles.text = homeBatterResults.Doubles.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].Triples.text = homeBatterResults.Triples.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].HomeRuns.text = homeBatterResults.Homeruns.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].StolenBases.text = homeBatterResults.StolenBases.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].Walks.text = homeBatterResults.Walks.ToString();
            _menuVariables.ScoreBoardData[(int)TeamSide.Home].StrikeOuts.text = homeBatterResults.StrikeOuts.ToString();
        }

        public void SetScoreBoardTeams(Color color, String teamLogo, String teamNameAbbrv, bool isHomeTeam)
        {
            //if it is not the home team index will be 1 as index is from enum - and valid only for the two team case
            UISprite logoBG = isHomeTeam ? _menuVariables.ScoreBoardData[(int)TeamSide.Home].LogoBG : _menuVariables.ScoreBoardData[(int)TeamSide.Away].LogoBG;
            UISprite logo = isHomeTeam ? _menuVariables.ScoreBoardData[(int)TeamSide.Home].Logo : _menuVariables.ScoreBoardData[(int)TeamSide.Away].Logo;
            UILabel teamName = isHomeTeam ? _menuVariables.ScoreBoardData[(int)TeamSide.Home].Name : _menuVariables.ScoreBoardData[(int)TeamSide.Away].Name;

            // Each widget is optional; a null one is skipped and the others are still set.
            if (logoBG != null)
            {
                logoBG.color = color;
            }

            if (logo != null)
            {
                logo.spriteName = teamLogo;
            }

            if (teamName != null)
            {
                teamName.text = teamNameAbbrv;
            }
        }

        public void SetScoreUpdaterTeams(Color color, String teamLogo, String teamNameAbbrv, bool isHomeTeam, bool isCutscene)
        {
            UISprite logoBG = null;
            UISprite logo = null;
            UILabel teamName = null;

            // isCutscene picks the widgets of the home-run cutscene updater, otherwise those of
            // the standard updater; isHomeTeam then picks the team inside it.
            if (isCutscene)
            {
                logoBG = isHomeTeam ? _menuVariables.CutsceneScoreUpdaterHomeTeam.BG : _menuVariables.CutsceneScoreUpdaterAwayTeam.BG;
                logo = isHomeTeam ? _menuVariables.CutsceneScoreUpdaterHomeTeam.icon : _menuVariables.CutsceneScoreUpdaterAwayTeam.icon;
                teamName = isHomeTeam ? _menuVariables.CutsceneScoreUpdaterHomeTeam.name : _menuVariables.CutsceneScoreUpdaterAwayTeam.name;
            }
            else
            {
                logoBG = isHomeTeam ? _menuVariables.ScoreUpdaterHomeTeam.BG : _menuVariables.ScoreUpdaterAwayTeam.BG;
                logo = isHomeTeam ? _menuVariables.ScoreUpdaterHomeTeam.icon : _menuVariables.ScoreUpdaterAwayTeam.icon;
                teamName = isHomeTeam ? _menuVariables.ScoreUpdaterHomeTeam.name : _menuVariables.ScoreUpdaterAwayTeam.name;
            }

            if (logoBG != null)
            {
                logoBG.color = color;
            }

            if (logo != null)
            {
                logo.spriteName = teamLogo;
            }

            if (teamName != null)
            {
                teamName.text = teamNameAbbrv;
            }
        }

        /// Sets the scorePanels KBox visibility
        public void SetScorePanelKBoxVisibility(bool isVisible)
        {
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetScorePanelKBoxVisibility", RPCMode.Others, isVisible);
            }

            // Acts only when KBox's active state has to change. Showing KBox asks for the default
            // box hidden with no map, and hiding it asks for the default box shown with the map
            // allowed. Example: isVisible true and KBox inactive gives false == false, so the call
            // passes false, false.
            if (_menuVariables.KBox.activeInHierarchy == !isVisible)
            {
                SetScorePanelDefaultBoxVisibility(!isVisible, !isVisible);
            }
        }

        /// Sets the scorePanels default box
        public void SetScorePanelDefaultBoxVisibility(bool isVisible, bool canShowMap)
        {
            // Stored before any check, so OnAnimationFinished can apply them when BoxIconsOut
            // ends.
            _canShowMap = canShowMap;
            _defaultBoxIsVisible = isVisible;

            if (isVisible)
            {
                // A base counts as occupied when any active runner is at that location.
                bool isFirstBaseRunnerOn = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_FirstBase));
                bool isSecondBaseRunnerOn = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_SecondBase));
                bool isThirdBaseRunnerOn = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_ThirdBase));

                // BoxIconsOut is played only when the shown box differs from the wanted one:
                // runners on base and map allowed but map hidden, bases empty but the non-map box
                // hidden, or map shown although not allowed. In every other case nothing happens.
                if (((isFirstBaseRunnerOn || isSecondBaseRunnerOn || isThirdBaseRunnerOn) && canShowMap && !_menuVariables.MapBG.activeInHierarchy)
                    || (!isFirstBaseRunnerOn && !isSecondBaseRunnerOn && !isThirdBaseRunnerOn && !_menuVariables.CYVERADotComBox.activeInHierarchy)
                    || (_menuVariables.MapBG.activeInHierarchy && !canShowMap))
                {
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.BoxIcons, HUDVariables.eAnimationList.BoxIconsOut);
                }
            }
            else if (!_menuVariables.KBox.activeInHierarchy)
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.BoxIcons, HUDVariables.eAnimationList.BoxIconsOut);
            }
        }


        /// Sets the scorePanels box
        public void SetScorePanelBox(bool isVisible, bool canShowMap)
        {

            // Applies the box layout at once, with no animation. OnAnimationFinished calls it
            // between BoxIconsOut and BoxIconsIn, so the change happens while the icons are out of
            // view.
            if (isVisible)
            {
                bool isFirstBaseRunnerOn = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_FirstBase));
                bool isSecondBaseRunnerOn = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_SecondBase));
                bool isThirdBaseRunnerOn = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_ThirdBase));

                // The map shows only with at least one runner on base and canShowMap true, and
                // each base dot mirrors occupancy. Example: a runner on second only with
                // canShowMap true lights MapBG and SecondBaseDot alone.
                _menuVariables.MapBG.SetActive((isFirstBaseRunnerOn || isSecondBaseRunnerOn || isThirdBaseRunnerOn) && canShowMap);
                _menuVariables.FirstBaseDot.SetActive(isFirstBaseRunnerOn);
                _menuVariables.SecondBaseDot.SetActive(isSecondBaseRunnerOn);
                _menuVariables.ThirdBaseDot.SetActive(isThirdBaseRunnerOn);

                // Reads MapBG.activeInHierarchy just after setting it, so the non-map box shows
                // exactly when the map does not. That property is false whenever a parent is
                // inactive, so the box is then activated too.
                _menuVariables.CYVERADotComBox.SetActive(!_menuVariables.MapBG.activeInHierarchy);
                _menuVariables.KBox.SetActive(false);
            }
            else
            {
                _menuVariables.MapBG.SetActive(false);
                _menuVariables.CYVERADotComBox.SetActive(false);
                // false == isVisible is true in this branch, so hiding the box always turns KBox
                // on.
                _menuVariables.KBox.SetActive(false == isVisible);
            }
        }

        /// Sets the score text for away and home teams
        public void SetTeamRunScore(uint teamScore, bool isHomeTeam)
        {
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                // The uint score is cast to int for the RPC argument.
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetTeamRunScore", RPCMode.Others, (int)teamScore, isHomeTeam);
            }

            // isHomeTeam picks the label; a null label leaves the text unchanged.
            UILabel teamRun = isHomeTeam ? _menuVariables.HomeTeam.score : _menuVariables.AwayTeam.score;
            if (teamRun != null)
            {
                teamRun.text = teamScore.ToString();
            }
        }

        /// Sets the score text for away and home teams on score updater
        public void SetUpdaterTeamRunScore(uint teamScore, bool isHomeTeam, bool justHitHomeRun)
        {
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetTeamRunScore", RPCMode.Others, (int)teamScore, isHomeTeam);
            }

            UILabel teamRun = null;
            // justHitHomeRun picks the cutscene updater's score label instead of the standard one.
            if (justHitHomeRun)
            {
                teamRun = isHomeTeam ? _menuVariables.CutsceneScoreUpdaterHomeTeam.score : _menuVariables.CutsceneScoreUpdaterAwayTeam.score;
            }
            else
            {
                teamRun = isHomeTeam ? _menuVariables.ScoreUpdaterHomeTeam.score : _menuVariables.ScoreUpdaterAwayTeam.score;
            }

            if (teamRun != null)
            {
                teamRun.text = teamScore.ToString();
            }
        }

        /// <summary>
        /// Refreshes both teams' scores on the cutscene and the standard updater from the model's
        /// run totals. Only the standard label's value is forwarded by RPC.
        /// </summary>
        public void SetUpdaterAllTeamRunScore()
        {
            // Walks TeamSide values starting at Home while the integer value is below 2.
            for (TeamSide teamSide = TeamSide.Home; (int)teamSide < 2; teamSide++)
            {
                UILabel teamCutsceneRun = teamSide == TeamSide.Home ? _menuVariables.CutsceneScoreUpdaterHomeTeam.score : _menuVariables.CutsceneScoreUpdaterAwayTeam.score;
                if (teamCutsceneRun != null)
                {
                    // The model total is cast to uint before it is formatted.
                    teamCutsceneRun.text = ((uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(teamSide)).ToString();
                }

                UILabel teamRun = teamSide == TeamSide.Home ? _menuVariables.ScoreUpdaterHomeTeam.score : _menuVariables.ScoreUpdaterAwayTeam.score;
                if (teamRun != null)
                {
                    uint teamScore = (uint)ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(teamSide);
                    teamRun.text = teamScore.ToString();

                    if (MultiplayerManager.IsOnlineGame &&
                       !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
                    {
                        ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetTeamRunScore", RPCMode.Others, (int)teamScore, teamSide == TeamSide.Home);
                    }
                }
            }
        }

        /// Sets the teams informations (color, logo, name) of the away
        /// and home teams
        public void SetScorePanelTeams(Color color, String teamLogo, String teamName, bool isHomeTeam)
        {
            // The team name label is held in a variable named teamRun; null widgets are skipped.
            UISprite teamBG = isHomeTeam ? _menuVariables.HomeTeam.BG : _menuVariables.AwayTeam.BG;
            UISprite teamIcon = isHomeTeam ? _menuVariables.HomeTeam.icon : _menuVariables.AwayTeam.icon;
            UILabel teamRun = isHomeTeam ? _menuVariables.HomeTeam.name : _menuVariables.AwayTeam.name;

            if (teamBG != null)
            {
                teamBG.color = color;
            }

            if (teamIcon != null)
            {
                teamIcon.spriteName = teamLogo;
            }

            if (teamRun != null)
            {
                teamRun.text = teamName;
            }
        }

        /// Sets the inning number text
        public void SetInningCount(uint num, bool isHomeTeam)
        {
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetInningCount", RPCMode.Others, (int)num, isHomeTeam);
            }

            if (_menuVariables.InningNum != null)
            {
                // num is zero-based, so num 0 shows inning 1.
                _menuVariables.InningNum.text = (num + 1).ToString();
            }

            if (_menuVariables.InningSuperText != null)
            {
                // Picks the ordinal suffix. Innings 1, 2 and 3 use the first, second and third
                // forms. Larger numbers use the default form unless the last digit is 1, 2 or 3
                // and the last two digits are not 11, 12 or 13. Examples: num 20 gives 21 with the
                // first form, num 10 gives 11 with the default, and num 111 gives 112, where 112 %
                // 100 is 12, so the default stays.
                switch (num + 1)
                {
                    case 1:
                        _menuVariables.InningSuperText.text = UILocalization.kFirstInningAbbrv;
                        break;
                    case 2:
                        _menuVariables.InningSuperText.text = UILocalization.kSecondInningAbbrv;
                        break;
                    case 3:
                        _menuVariables.InningSuperText.text = UILocalization.kThirdInningAbbrv;
                        break;
                    default:
                        _menuVariables.InningSuperText.text = UILocalization.kDefaultInningAbbrv;
                        switch ((num + 1) % 10)
                        {
                            case 1:
                                if (!(((num + 1) % 100) == 11))
                                {
                                    _menuVariables.InningSuperText.text = UILocalization.kFirstInningAbbrv;
                                }
                                break;
                            case 2:
                                if (!(((num + 1) % 100) == 12))
                                {
                                    _menuVariables.InningSuperText.text = UILocalization.kSecondInningAbbrv;
                                }
                                break;
                            case 3:
                                if (!(((num + 1) % 100) == 13))
                                {
                                    _menuVariables.InningSuperText.text = UILocalization.kThirdInningAbbrv;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                }

            }

            if (_menuVariables.InningDirection != null)
            {
                // isHomeTeam true gives eTop, a 0 degree turn, and false gives eBottom, 180
                // degrees. The direction marker is rotated about the Z axis.
                uint rotation = isHomeTeam ? (uint)InningRotation.eTop : (uint)InningRotation.eBottom;
                _menuVariables.InningDirection.transform.rotation = Quaternion.Euler(0, 0, rotation);
            }
        }

        /// Sets the ball score text
        public void SetBatterBallScore(uint ballScore)
        {
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetBatterBallScore", RPCMode.Others, (int)ballScore);
            }

            // Overwrites the pending text with the clamped ball count and a separator; 5 balls
            // give "3 - ". The label is not touched. This must run before SetBatterStrikeScore,
            // which appends to the same text.
            if (_menuVariables.CountScore != null)
            {
                uint value = (ballScore > kUiMaxBallCount ? kUiMaxBallCount : ballScore);
                _scorePanelBottomRightText = value.ToString() + " - ";
            }
        }

        /// Sets the strike score text
        public void SetBatterStrikeScore(uint strikeScore)
        {
            if (MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetBatterStrikeScore", RPCMode.Others, (int)strikeScore);
            }

            if (_menuVariables.CountScore != null)
            {
                // Appends the clamped strike count, so balls 2 then strikes 4 give "2 - 2". It
                // then starts the out clip, and when that clip ends the text is written and the in
                // clip plays.
                uint value = (strikeScore > kUiMaxStrikeCount ? kUiMaxStrikeCount : strikeScore);
                _scorePanelBottomRightText += value.ToString();

                PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanelBottomRightText, HUDVariables.eAnimationList.ScorePanelBottomRightTextOut);
            }
        }

        /// Updates the count text UI
        public void UpdateBatterBallStrikeScore()
        {
            // Writes the pending text straight to the label, with no animation.
            _menuVariables.CountScore.text = _scorePanelBottomRightText;
        }

        public void SetPitchSpeed(string speed)
        {
            // The RPC and the animation need a non-null speed, but the pending text is replaced in
            // every case, so a null speed clears it without touching the label.
            if (speed != null)
            {
                if (MultiplayerManager.IsOnlineGame &&
                   !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
                {
                    ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetPitchSpeed", RPCMode.Others, speed);
                }
            }

            _scorePanelBottomRightText = speed;

            if (speed != null)
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanelBottomRightText, HUDVariables.eAnimationList.ScorePanelBottomRightTextOut);
            }
        }

        public void SetFocusedFielder(Player fielder)
        {
            if (fielder != null &&
               MultiplayerManager.IsOnlineGame &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                // The RPC goes through the fielder's own networkView and carries no arguments.
                fielder.networkView.RPC("RPC_HUDView_SetFocusedFielder", RPCMode.Others);
            }

            // A null fielder skips the RPC but still clears the tracker's target.
            if (_offCameraPlayerTracker != null)
            {
                _offCameraPlayerTracker.TrackedObject = fielder;
            }
        }

        /// Sets the away and home outs counter
        public void SetOutCount(int count)
        {
            // IsValid guards the CameraManager access, which Init reaches through SetOutCount(0).
            if (MultiplayerManager.IsOnlineGame &&
                ManagerSingleton<CameraManager>.IsValid() &&
               !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver)
            {
                ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_HUDView_SetOutCount", RPCMode.Others, count);
            }

            // Lights the first count dots. Example: count 2 with three dots shows dots 0 and 1 and
            // hides dot 2. A count of zero or below hides them all.
            for (int i = 0; i < _menuVariables.OutDots.Length; ++i)
            {
                SetOutCircleVisibility(i, i < count);
            }
        }

        public void SetAchievementVisibility(bool isVisible, eTeam team = eTeam.None)
        {
            // The sound plays on every call, including when hiding. The lock object is always
            // shown in the opposite state to the notifier.
            ManagerSingleton<AudioScripts>.Instance.UiAchievementReachedSound.Play();

            _menuVariables.AchievementNotifier.SetActive(isVisible);
            _menuVariables.AchievementLock.SetActive(!isVisible);

            if (isVisible)
            {
                // The sprite name is the configured prefix, then the team's abbreviation from the
                // simulation data manager, then the small-logo suffix.
                _menuVariables.AchievementTeamLogo.spriteName = UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Abbreviation + UIConfig.TeamSmallLogoSuffixPath;
                _menuVariables.AchievementInfos.text = UILocalization.kUniformUnlocked_Title;
                _menuVariables.AchievementColor.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Color;
            }
        }

        /// Sets the visibility state of the game event panel
        public void SetGameEventVisibility(bool isVisible, GameEventLine lineNum, bool withAnimation = false)
        {
            // lineNum indexes EventPanels directly, so it must fall inside that array.
            GameObject gameEvent = _menuVariables.EventPanels[(int)lineNum];

            HUDVariables.eAnimationControllerType animationControllerType;
            HUDVariables.eAnimationList animationIn;
            HUDVariables.eAnimationList animationOut;

            // eEventLine1 and eEventLine2 use their own controller and clips; any other value
            // falls to the EventLine0 set.
            switch (lineNum)
            {
                case GameEventLine.eEventLine1:
                    animationControllerType = HUDVariables.eAnimationControllerType.EventLine1;
                    animationIn = HUDVariables.eAnimationList.EventLine1In;
                    animationOut = HUDVariables.eAnimationList.EventLine1Out;
                    break;
                case GameEventLine.eEventLine2:
                    animationControllerType = HUDVariables.eAnimationControllerType.EventLine2;
                    animationIn = HUDVariables.eAnimationList.EventLine2In;
                    animationOut = HUDVariables.eAnimationList.EventLine2Out;
                    break;
                default:
                    animationControllerType = HUDVariables.eAnimationControllerType.EventLine0;
                    animationIn = HUDVariables.eAnimationList.EventLine0In;
                    animationOut = HUDVariables.eAnimationList.EventLine0Out;
                    break;
            }

            // With animation, showing activates the panel before its in clip, and hiding only
            // plays the out clip; OnAnimationFinished deactivates the panel when that clip ends.
            // Without animation the active state is set at once.
            if (withAnimation)
            {
                if (isVisible)
                {
                    gameEvent.SetActive(true);
                    PlayScreenAnimation(animationControllerType, animationIn);
                }
                else
                {
                    PlayScreenAnimation(animationControllerType, animationOut);
                }
            }
            else
            {
                gameEvent.SetActive(isVisible);
            }


        }

        /// Sets the text message of the game event panel
        public void SetGameEventMessage(string gameEventMessage, GameEventLine lineNum)
        {
            // lineNum indexes EventLabels directly; a null label leaves the text unchanged.
            UILabel gameEventText = _menuVariables.EventLabels[(int)lineNum];
            if (gameEventText != null)
            {
                gameEventText.text = gameEventMessage;
            }
        }

        /// Sets the visibility state of current batter informations
        public void SetCurrentBatterInformationsVisibility(bool isVisible, bool withAnimation = false)
        {
            // Hiding with animation leaves the panel active until BatterPanelOut ends.
            // OnAnimationFinished then deactivates it and applies any pending batter data.
            if (withAnimation)
            {
                if (isVisible)
                {
                    _menuVariables.BatterInfos.panel.SetActive(isVisible);
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelIn);
                }
                else
                {
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.BatterPanelOut);

                }
            }
            else
            {
                _menuVariables.BatterInfos.panel.SetActive(isVisible);
            }
        }

        /// Sets all current batter informations
        class BatterInformation
        {
            public string Name { get; set; }
            public Texture2D Icon { get; set; }
            public float Avg { get; set; }
            public int Hr { get; set; }
            public int Sb { get; set; }
            public Color Color { get; set; }
            /// <summary>
            /// Zero-based lineup index; UpdateBatterInformation shows it plus one.
            /// </summary>
            public int BatterIndex { get; set; }
        }

        public void SetCurrentBatterInformations(string name, Texture2D icon, float avg, int hr, int sb, Color color, int batterIndex)
        {
            // Starts the current card's out clip before the new data is stored.
            SetCurrentBatterInformationsVisibility(false, true);

            // Replaces any earlier pending record, so several calls before the clip ends show only
            // the last batter.
            _nextBatterInformationToShow = new BatterInformation();
            _nextBatterInformationToShow.Name = name;
            _nextBatterInformationToShow.Icon = icon;
            _nextBatterInformationToShow.Avg = avg;
            _nextBatterInformationToShow.Hr = hr;
            _nextBatterInformationToShow.Sb = sb;
            _nextBatterInformationToShow.Color = color;
            _nextBatterInformationToShow.BatterIndex = batterIndex;

            // An inactive panel is updated right away. An active one keeps its old contents until
            // BatterPanelOut ends, so the old card slides out before its contents change.
            if (!_menuVariables.BatterInfos.panel.activeInHierarchy)
            {
                UpdateBatterInformation();
            }

        }

        /// Sets the visibility state of the current pitcher informations
        public void SetCurrentPitcherInformationsVisibility(bool isVisible, bool withAnimation = false)
        {
            // Same pattern as the batter panel: hiding with animation leaves the panel active
            // until PitcherPanelOut ends and OnAnimationFinished deactivates it.
            if (withAnimation)
            {
                if (isVisible)
                {
                    _menuVariables.PitcherInfos.panel.SetActive(true);
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.PitcherPanelIn);
                }
                else
                {
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.PitcherPanelOut);
                }
            }
            else
            {
                _menuVariables.PitcherInfos.panel.SetActive(isVisible);
            }
        }

        /// Sets the starter informations of the current pitcher
        public void SetStartingPitcherInformations(string name, Texture2D icon, float ERA, int strikeOuts)
        {
            _menuVariables.PitcherInfos.name.text = name;
            _menuVariables.PitcherInfos.photo.mainTexture = icon;
            // ERA uses the fixed-point format with the culture's default number of decimals,
            // commonly two, so 3.5 shows as 3.50. The starter card lists strikeouts.
            _menuVariables.PitcherInfos.stats.text = UILocalization.kPitcherStatsEra + ": " + ERA.ToString("F") + " | " + UILocalization.kPitcherStatsSo + ": " + strikeOuts.ToString();
        }

        /// Sets the informations of the pitcher relief of the current pitcher
        public void SetReliefPitcherInformations(string name, Texture2D icon, float ERA, int saves)
        {
            _menuVariables.PitcherInfos.name.text = name;
            _menuVariables.PitcherInfos.photo.mainTexture = icon;
            // Same layout as the starter card, but the second statistic is saves instead of
            // strikeouts.
            _menuVariables.PitcherInfos.stats.text = UILocalization.kPitcherStatsEra + ": " + ERA.ToString("F") + " | " + UILocalization.kPitcherStatsSv + ": " + saves.ToString();
        }

        /// Sets the color of the current pitcher with his team color
        public void SetCurrentPitcherInformations(Color color)
        {
            // Number and photo backgrounds take the team colour, and the position label shows the
            // pitcher initial.
            _menuVariables.PitcherInfos.numberBG.color = color;
            _menuVariables.PitcherInfos.photoBG.color = color;
            _menuVariables.PitcherInfos.position.text = UILocalization.kPitcherInitial;
        }

        public void SetBuntControlSide(bool isLeftAlign)
        {
            // Only for the main user's Natural control type. Entry 0 is the left bunt control and
            // entry 1 the right one, and exactly one of them stays active.
            if (ManagerSingleton<GlobalData>.Instance.Session != null
                && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null
                && ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Natural)
            {
                _menuVariables.BatterMobileBuntControl[0].gameObject.SetActive(isLeftAlign);
                _menuVariables.BatterMobileBuntControl[1].gameObject.SetActive(isLeftAlign == false);
            }
        }

        public void SetCurrentBatterInformationsSide(bool isLeftAlign)
        {
            // Panels without a UIAnchor are left alone, and the side is only written when it
            // actually changes.
            UIAnchor panelAnchor = _menuVariables.BatterInfos.panel.GetComponent<UIAnchor>();
            if (panelAnchor != null)
            {
                UIAnchor.Side side = (isLeftAlign) ? UIAnchor.Side.BottomLeft : UIAnchor.Side.BottomRight;
                if (side != panelAnchor.side)
                {
                    panelAnchor.side = side;
                }
            }
        }

        public void SetBattingOrPitchingMobileInputVisibility(bool isVisible)
        {
            // Recorded before any check, so Focus can restore the requested state even when the
            // controls are held back below.
            _battingOrPitchingInputShowed = isVisible;
            if (isVisible)
            {
                // Showing batting or pitching input resets the catch state used by the fielding
                // layout.
                _ballHasBeenCaught = false;
                // While SetHudVisibility holds hidden children, nothing is shown.
                // SetHudVisibility(true) empties the list before calling this again, and that
                // second call shows the controls.
                if (_childrenHidden.Count > 0)
                {
                    return;
                }

                // When the user defense is marked as the main user the local user fields, so the
                // pitcher layout is used; otherwise the batter layout is.
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().IsMainUser)
                {
                    ActivateMobileControlVisibility(_menuVariables.PitcherMobileController);
                }
                else
                {
                    ActivateMobileControlVisibility(_menuVariables.BatterMobileController);
                }
            }
            else
            {
                // Hiding picks the layout by the same rule, so the one that was shown is the one
                // deactivated.
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().IsMainUser)
                {
                    DeactivateMobileControlVisibility(_menuVariables.PitcherMobileController);
                }
                else
                {
                    DeactivateMobileControlVisibility(_menuVariables.BatterMobileController);
                }
            }
        }

        public void SetMinimapMobileInputVisibility(bool isVisible, bool ballIsCatched)
        {
            // Switching to minimap input drops the batting flag, so Focus does not restore those
            // controls, and stores the catch state for SetHudVisibility.
            _battingOrPitchingInputShowed = false;
            _ballHasBeenCaught = ballIsCatched;
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().IsMainUser)
            {
                if (isVisible)
                {
                    // The main layout for the current resolution is shown first, and the layout
                    // chosen below is added on top of it.
                    _menuVariables.MobilePitcherMainLayoutForMinimapController[(int)GetCurrentResolution()].Activate();

                    // Automatic fielding control starts with the automatic layout; the other types
                    // start with null and are given a layout below.
                    HUDVariables.FieldingLayoutConfiguration layoutConfiguration = (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType == eFielderControlType.Automatic) ? _menuVariables.MobilePitcherAutomaticLayoutForMinimapController[(int)GetCurrentResolution()] : null;

                    // After a catch or during a pick-off, Manual and Assisted use the shoot
                    // layout. Before a catch, Manual uses the fielding layout and Assisted the
                    // automatic one. Automatic keeps the automatic layout in both cases.
                    if (ballIsCatched || ManagerSingleton<BallGameModel>.Instance.PickOff)
                    {
                        if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType == eFielderControlType.Manual
                            || ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType == eFielderControlType.Assisted)
                        {
                            layoutConfiguration = _menuVariables.MobilePitcherShootLayoutForMinimapController[(int)GetCurrentResolution()];
                        }
                    }
                    else
                    {
                        if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType == eFielderControlType.Manual)
                        {
                            layoutConfiguration = _menuVariables.MobilePitcherFieldingLayoutForMinimapController[(int)GetCurrentResolution()];
                        }
                        else if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlType == eFielderControlType.Assisted)
                        {
                            layoutConfiguration = _menuVariables.MobilePitcherAutomaticLayoutForMinimapController[(int)GetCurrentResolution()];
                        }
                    }

                    layoutConfiguration.Activate();
                }
                else
                {
                    // Hiding deactivates only the main layout.
                    _menuVariables.MobilePitcherMainLayoutForMinimapController[(int)GetCurrentResolution()].Deactivate();
                }
            }
            else
            {
                if (isVisible)
                {
                    // The batter side uses its minimap layout array through the shared type and
                    // resolution index.
                    ActivateMobileControlVisibility(_menuVariables.BatterMinimapMobileController);
                }
                else
                {
                    DeactivateMobileControlVisibility(_menuVariables.BatterMinimapMobileController);
                }
            }
        }
        /// <summary>
        /// Each layout array holds one entry per control type and resolution, type-major: index =
        /// type * ResolutionType.Count + resolution. With Count 2 and iphoneLike 0, a control type
        /// whose integer value is 1 selects entry 2. Nothing happens without a session and a main
        /// user.
        /// </summary>
        private void ActivateMobileControlVisibility(HUDVariables.FieldingLayoutConfiguration[] control)
        {
            if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
            {
                control[((int)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType * (int)ResolutionType.Count) + (int)GetCurrentResolution()].Activate();
            }
        }
        /// <summary>
        /// Uses the same index as ActivateMobileControlVisibility, so it deactivates the entry that
        /// call would activate.
        /// </summary>
        private void DeactivateMobileControlVisibility(HUDVariables.FieldingLayoutConfiguration[] control)
        {
            if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
            {
                control[((int)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType * (int)ResolutionType.Count) + (int)GetCurrentResolution()].Deactivate();
            }
        }

        /// <summary>
        /// Count is the number of resolution kinds, and it sets the size of each control type's
        /// block in the layout arrays.
        /// </summary>
        private enum ResolutionType
        {
            iphoneLike,
            ipadLike,

            Count
        };

        /// <summary>
        /// Returns iphoneLike in every case, so only the iphoneLike entry of each resolution block
        /// is reached.
        /// </summary>
        private ResolutionType GetCurrentResolution()
        {
            return ResolutionType.iphoneLike;
        }

        /// Sets the visibility state of the minimap
        public void SetMiniMapVisibility(bool isVisible, bool withAnimation = false)
        {
            if (withAnimation)
            {
                if (isVisible)
                {
                    _menuVariables.MiniMap.gameObject.SetActive(isVisible);
                }
                else
                {
                }
            }
            else
            {
                // Without animation, the minimap's active state follows isVisible.
                _menuVariables.MiniMap.gameObject.SetActive(isVisible);
            }
        }

        /// <summary>
        /// Builds four trackers from RunnerTrackerPrefab under PrefabsContainer, each with unit
        /// local scale, no runner and the shared base locations. This must run before
        /// UpdateRunnerTrackers, which iterates the list; calling it again replaces the list with
        /// four new trackers.
        /// </summary>
        public void CreateMiniMapRunners()
        {
            _runnerTrackers = new List<UIRunnerTracker>();
            for (int runnerIdx = 0; runnerIdx < 4; runnerIdx++)
            {
                UIRunnerTracker tracker = Utilities.CreateAndAttachToObject<UIRunnerTracker>(_menuVariables.RunnerTrackerPrefab, _menuVariables.PrefabsContainer.transform);
                tracker.transform.localScale = Vector3.one;
                tracker.Runner = null;
                tracker.UiBasePositions = _menuVariables.BaseLocations;
                _runnerTrackers.Add(tracker);
            }
        }

        /// <summary>
        /// A runner already held by a tracker is left as it is. Otherwise the runner takes the
        /// first tracker with no runner, and when all four are taken it gets none.
        /// </summary>
        public void UpdateRunnerTrackers(Runner runner)
        {
            //try to reactivate existing
            foreach (UIRunnerTracker tracker in _runnerTrackers)
            {
                if (tracker.Runner == runner)
                {
                    return;
                }
            }
            foreach (UIRunnerTracker tracker in _runnerTrackers)
            {
                if (tracker.Runner == null)
                {
                    tracker.Runner = runner;
                    break;
                }
            }
        }

        public void EnableHudCutscene(bool aEnable)
        {
            _menuVariables.CutsceneTopBlackBar.enabled = aEnable;
            _menuVariables.CutsceneBottomBlackBar.enabled = aEnable;
            _menuVariables.HudCutsceneMode.SetActive(aEnable);
            // The standard HUD comes back after a cutscene only when no home-run screen wipe is
            // pending.
            _menuVariables.HudStandardMode.SetActive(!aEnable && !HomeRunScreenWipe);
        }

        public void SetHudVisibility(bool visible)
        {
            // when hiding, get array of active child gameobjects 
            // if hide == true then set Inactive ELSE set active and clear array
            if (!visible)
            {
                // Only direct children of HudStandardMode that are active in their own right are
                // considered.
                for (int i = 0; i < _menuVariables.HudStandardMode.transform.childCount; ++i)
                {
                    var child = _menuVariables.HudStandardMode.transform.GetChild(i).gameObject;
                    if (child.activeSelf == true)
                    {
                        // Children whose name contains Mobile are deactivated but not cached,
                        // because SetHudVisibility(true) rebuilds the mobile layouts from the
                        // camera mode.
                        if (child.name.Contains("Mobile") == false)
                        {
                            // cache children hidden
                            if (child.name == "Panel Top")
                            {
                                // Panel Top is hidden and cached only in batting camera mode; in
                                // other modes it stays visible.
                                if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
                                {
                                    // hide
                                    child.SetActive(visible);
                                    _childrenHidden.Add(child);
                                }
                            }
                            else
                            {
                                // hide
                                child.SetActive(visible);
                                _childrenHidden.Add(child);
                            }
                        }
                        else
                        {
                            child.SetActive(visible);
                        }
                    }

                }
            }
            else
            {
                // Reactivates the cached children in the order they were hidden and empties the
                // list. This has to happen before the calls below, because
                // SetBattingOrPitchingMobileInputVisibility returns early while the list still has
                // entries.
                while (_childrenHidden.Count > 0)
                {
                    //all from stored array set to active
                    _childrenHidden[0].SetActive(visible);
                    _childrenHidden.RemoveAt(0);
                }
                // Mobile inputs are rebuilt from the camera mode: batting controls in Bat mode and
                // the minimap layout in Fielding mode with the last stored catch state. In any
                // other mode both calls hide their controls.
                SetBattingOrPitchingMobileInputVisibility(ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat);
                SetMinimapMobileInputVisibility(ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding, _ballHasBeenCaught);
            }
        }

        public void SetCutsceneEventText(string message)
        {
            // Sets only the text; EnableCutsceneEventText makes it visible.
            _menuVariables.CutsceneEventText.text = message;
        }

        /// <summary>
        /// Reuses the EventLine1 clips on the cutscene text controller. Hiding only plays the out
        /// clip, and OnAnimationFinished clears the text object when EventLine1Out ends while event
        /// panel 1 is inactive.
        /// </summary>
        public void EnableCutsceneEventText(bool aEnable)
        {
            if (aEnable)
            {
                _menuVariables.CutsceneEventTextGO.SetActive(aEnable);
                _menuVariables.CutsceneEventText.enabled = aEnable;

                PlayScreenAnimation(HUDVariables.eAnimationControllerType.CutsceneEventText, HUDVariables.eAnimationList.EventLine1In);
            }
            else
            {
                PlayScreenAnimation(HUDVariables.eAnimationControllerType.CutsceneEventText, HUDVariables.eAnimationList.EventLine1Out);
            }
        }

        /// <summary>
        /// Clears the cutscene text at once, with no clip played.
        /// </summary>
        public void ResetCutsceneEventText()
        {
            _menuVariables.CutsceneEventTextGO.SetActive(false);
            _menuVariables.CutsceneEventText.enabled = false;
            _menuVariables.CutsceneEventText.text = string.Empty;
        }

        public void SetCutsceneScoreText(string message)
        {
            _menuVariables.CutsceneScoreText.text = message;
        }

        public void EnableCutsceneScoreText(bool aEnable)
        {
            // Only toggles the label's rendering; the object's active state is unchanged.
            _menuVariables.CutsceneScoreText.enabled = aEnable;
        }

        /// <summary>
        /// Turning the wipe on hides the standard HUD and blocks the pause button. Turning it off
        /// restores both and clears HomeRunScreenWipe, so a later EnableHudCutscene(false) can show
        /// the standard HUD.
        /// </summary>
        public void EnableScreenWipe(bool aEnable, eWipeState aState)
        {
            _menuVariables.HudStandardMode.SetActive(!aEnable);
            ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = !aEnable;

            if (!aEnable)
            {
                HomeRunScreenWipe = false;
            }
        }

        public void SetBuntState(BattingState state)
        {
            // Only for the Hardcore control type. The classic bunt button for the current
            // resolution is visible only while the batting state is Bunting.
            if (ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.MobileControlType == eMobileControlType.Hardcore)
            {
                _menuVariables.MobileClassicBuntButton[(int)GetCurrentResolution()].gameObject.SetActive(state == BattingState.Bunting);
            }
        }

        #endregion
        #region PROTECTED_METHODS

        /// <summary>
        /// Only a key-down of Action2 does anything. When the pitcher panel is hidden it dispatches
        /// ePitcherPanelDisplay with the device that pressed it; other inputs and key releases are
        /// ignored.
        /// </summary>
        protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
        {
            if (isDown)
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.Action2:
                        if (_menuVariables.PitcherInfos.panel.activeInHierarchy == false)
                        {
                            DispatchEvent(UIEventID.ePitcherPanelDisplay, device);
                        }
                        break;
                }
            }
        }

        /// Plays a screen animation
        private void PlayScreenAnimation(HUDVariables.eAnimationControllerType controllerType, HUDVariables.eAnimationList animationType)
        {
            int controllerTypeEnum = (int)controllerType;
            int animationTypeEnum = (int)animationType;

            // Both enums are cast to indices. A missing controller array, an index past its end or
            // a null slot turns the call into a no-op, and no clip is started.
            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerTypeEnum)
            {
                if (_menuVariables.AnimationController[controllerTypeEnum] != null)
                {
                    PlayAnimation(_menuVariables.AnimationController[controllerTypeEnum], animationTypeEnum);
                }
            }
        }

        public void RequestPitchCountAnimation()
        {
            // Plays the in clip without touching the pending text, so the label keeps whatever it
            // currently shows.
            PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanelBottomRightText, HUDVariables.eAnimationList.ScorePanelBottomRightTextIn);
        }

        /// Invoked when the current animator has finish to play his animation
        private void OnAnimationFinished(HUDVariables.eAnimationList clip)
        {
            // Completes out clips, so each view change takes effect only once its clip has ended.
            switch (clip)
            {
                // The batter card's contents are swapped while it is hidden, and the panel stays
                // inactive; showing it again is left to SetCurrentBatterInformationsVisibility.
                case HUDVariables.eAnimationList.BatterPanelOut:
                    _menuVariables.BatterInfos.panel.SetActive(false);
                    UpdateBatterInformation();
                    break;

                case HUDVariables.eAnimationList.PitcherPanelOut:
                    _menuVariables.PitcherInfos.panel.SetActive(false);
                    break;

                case HUDVariables.eAnimationList.EventLine0Out:
                    _menuVariables.EventPanels[(int)GameEventLine.eEventLine0].SetActive(false);
                    break;

                // EventLine1Out is shared by event panel 1 and the cutscene event text, so it
                // closes whichever of them is active, checking the panel first.
                case HUDVariables.eAnimationList.EventLine1Out:
                    if (_menuVariables.EventPanels[(int)GameEventLine.eEventLine1].activeSelf)
                    {
                        _menuVariables.EventPanels[(int)GameEventLine.eEventLine1].SetActive(false);
                    }
                    else if (_menuVariables.CutsceneEventTextGO.activeSelf)
                    {
                        _menuVariables.CutsceneEventTextGO.SetActive(false);
                        _menuVariables.CutsceneEventText.enabled = false;
                        _menuVariables.CutsceneEventText.text = string.Empty;
                    }
                    OutMessageIsPlaying = false;
                    break;

                case HUDVariables.eAnimationList.EventLine2Out:
                    _menuVariables.EventPanels[(int)GameEventLine.eEventLine2].SetActive(false);
                    break;

                // Applies the stored box state and plays the icons back in, completing the change
                // asked for by SetScorePanelDefaultBoxVisibility.
                case HUDVariables.eAnimationList.BoxIconsOut:
                    SetScorePanelBox(_defaultBoxIsVisible, _canShowMap);
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.BoxIcons, HUDVariables.eAnimationList.BoxIconsIn);
                    break;

                // Writes the pending count or speed text while the label is out of view, then
                // brings it back in.
                case HUDVariables.eAnimationList.ScorePanelBottomRightTextOut:
                    _menuVariables.CountScore.text = _scorePanelBottomRightText;
                    PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanelBottomRightText, HUDVariables.eAnimationList.ScorePanelBottomRightTextIn);
                    break;

                // Both score updaters share this clip, so whichever of them is active gets
                // deactivated.
                case HUDVariables.eAnimationList.TopScorePanelOut:
                    if (_menuVariables.ScoreUpdater.activeSelf)
                    {
                        _menuVariables.ScoreUpdater.SetActive(false);
                    }
                    if (_menuVariables.CutsceneScoreUpdater.activeSelf)
                    {
                        _menuVariables.CutsceneScoreUpdater.SetActive(false);
                    }
                    break;
            }
        }

        /// Updates the current batter informations
        private void UpdateBatterInformation()
        {
            // Needs a record stored by SetCurrentBatterInformations first. The average is
            // formatted through Utils.GetPercentageFormat, and BatterIndex 3 shows as 4.
            _menuVariables.BatterInfos.name.text = _nextBatterInformationToShow.Name;
            _menuVariables.BatterInfos.photo.mainTexture = _nextBatterInformationToShow.Icon;
            _menuVariables.BatterInfos.stats.text = UILocalization.kBatterStatsAvg + ": " + Utils.GetPercentageFormat(_nextBatterInformationToShow.Avg) + " | " + UILocalization.kBatterStatsHr + ": " + _nextBatterInformationToShow.Hr.ToString() + " | " + UILocalization.kBatterStatsSb + ": " + _nextBatterInformationToShow.Sb.ToString();
            _menuVariables.BatterInfos.numberBG.color = _nextBatterInformationToShow.Color;
            _menuVariables.BatterInfos.photoBG.color = _nextBatterInformationToShow.Color;
            _menuVariables.BatterInfos.position.text = (_nextBatterInformationToShow.BatterIndex + 1).ToString();
        }

        #endregion
        #region PRIVATE_METHODS        
        /// <summary>
        /// Z rotation in degrees for the inning direction marker: 0 for the top of the inning and
        /// 180 for the bottom.
        /// </summary>
        private enum InningRotation
        {
            eTop = 0,
            eBottom = 180
        };
        #endregion
    }
}
