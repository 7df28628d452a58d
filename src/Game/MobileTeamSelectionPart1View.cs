/*
 * Drives a team-picking screen. Setup pairs scene buttons, found by index, with team data and lays
 * them out in a focus grid. It then picks solo or two-sided navigation from the game-flow context.
 * When focus lands on a button, OnTeamHover stores that team for the controlled user and moves
 * that user's cursor. Bumpers switch the controlled user, and select input passes the picks on
 * through OnItemSelected. Show plays the intro, and input listeners and cursors are turned on only
 * when the intro finishes; Hide removes them and plays the outro, whose completion calls base.Hide
 * and OnLeft, while Reset clears per-user state and unhooks buttons so Setup can run again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
    public class MobileTeamSelectionPart1View : UIScreenView
    {
        #region Enumerations
        /// <summary>
        /// Cursor values follow PlayingUser, so a user's index also picks its cursor. eCPU takes
        /// the value of PlayingUser.Count, and eGenericCursor is the single cursor used in solo
        /// navigation.
        /// </summary>
        private enum CursorType
        {
            eNoCursor = -1,
            eP1 = (int)PlayingUser.Player1,
            eP2 = (int)PlayingUser.Player2,
            eCPU = (int)PlayingUser.Count,
            eGenericCursor,
        }
        #endregion

        #region Constants
        private const string kP1Color = "ffd61d";
        #endregion
        
        #region Members
        private MobileTeamSelectionPart1Variables _menuVariables = null;
        /// <summary>
        /// Maps each scene team button to the TeamData it shows. A focused button reads its team
        /// through this map, and GetButtonFromTeam searches it in reverse, from a team to its
        /// button.
        /// </summary>
        private Dictionary<GameObject, TeamData> _teamInfos = null;
        private Dictionary<GameObject, UIObjectAlpha> _teamAlpha;
        /// <summary>
        /// Focus grid given to the focus controller; SetTeamMenuDB builds it so that each inner
        /// list takes every fifth button from a different starting index.
        /// </summary>
        private List<List<GameObject>> _teamNav = null;
        /// <summary>
        /// Per-user device and team pick, indexed by (int)PlayingUser and recreated in Reset.
        /// </summary>
        private TeamSelectionData[] _teams = new TeamSelectionData[(int)PlayingUser.Count];
        private PlayingUser _homeTeam;
        private GameFlowContextMgr.ContextUid _screenState;
        /// <summary>
        /// True in every context except exhibition mode. Then only Player1 picks, and requests for
        /// any cursor go to the generic cursor.
        /// </summary>
        private bool _soloNavigation;
        private const eTeam kDefaultP1Team = eTeam.Boston;
        private const eTeam kDefaultP2Team = eTeam.StLouis;
        /// <summary>
        /// User whose cursor follows focus. Show sets it to Invalid so the next SetControlledUser
        /// call for a real user passes its change check.
        /// </summary>
        private PlayingUser _controlledUser;
        private Vector3 kUnselectedScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Scale for the controlled user's data section; kCursorScale is the matching enlargement
        /// for a cursor.
        /// </summary>
        private Vector3 kSelectedScale = new Vector3(1.2f, 1.2f, 1.2f);        
        private Vector3 kCursorScale = new Vector3(1.2f, 1.2f, 1.2f);
        #endregion

        public MobileTeamSelectionPart1View(UIScreenID uiScreenId, UnityEngine.Object prefab, UnityEngine.GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        { }

        #region Properties
        public MobileTeamSelectionPart1Variables MenuVariables
        {
            get { return _menuVariables; }
        }
        #endregion

        #region Functions
        #region Inherited Functions

        public override void Show()
        {
            base.Show();

            SetCommonBackgroundVisibility(false, "UIBackgroundLayer");
            // Clearing this makes the next SetControlledUser call refocus and swap the panels,
            // even when it names the same user as before.
            _controlledUser = PlayingUser.Invalid;

            // Listeners and cursors are enabled only when Intro completes in OnAnimationFinished.
            // If no animator can play the clip, PlayScreenAnimation reports it complete at once.
            PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType.FrontPanel, MobileTeamSelectionPart1Variables.eAnimationList.Intro);
            OnEntered();
        }

        public override void Hide()
        {
            _menuVariables.cursor_P1.gameObject.SetActive(false);
            _menuVariables.cursor_CPU.gameObject.SetActive(false);
            _menuVariables.CursorGeneric.gameObject.SetActive(false);
            RemoveInputGenericListener();
            RemoveInputBackListener();
            RemoveInputSelectListener();

            // Clears focus and the focus group for each user whose device is valid, then does the
            // same for the primary device before turning the controller off.
            for (PlayingUser user = PlayingUser.Player1; user < PlayingUser.Count; user++)
            {
                GameFramework.Device device = GetPlayingUserDevice(user);
                if (device.IsValid())
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocus(null, device, true);
                    UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(device);
                }
            }

            UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true);
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            // The actual hide, base.Hide plus OnLeft, runs only when this Outro clip reports
            // completion.
            PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType.FrontPanel, MobileTeamSelectionPart1Variables.eAnimationList.Outro);            
        }

        /// <summary>
        /// Receives clip-complete events from the variables component, hooked in ResolveAssets, and
        /// from PlayScreenAnimation when a clip cannot play. Intro turns on input and cursors.
        /// Outro resets the front panel to Initial and finishes hiding. The home/away flare chains
        /// to its off clip on both swap controllers.
        /// </summary>
        private void OnAnimationFinished(MobileTeamSelectionPart1Variables.eAnimationList clip)
        {
            switch (clip)
            {
                case MobileTeamSelectionPart1Variables.eAnimationList.Intro:
                    AddInputGenericListener(new UIFocusController.InputGenericReceived((input, isDown, device) => OnGenericInput(input, isDown, device)));
                    AddInputBackListener(new UIFocusController.InputBackReceived((isDown, device) => OnBackInput(isDown, device)));
                    AddInputSelectListener(new UIFocusController.InputSelectReceived((isDown, device) => OnSelectInput(isDown, device)));
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    _menuVariables.cursor_CPU.gameObject.SetActive(true);
                    _menuVariables.cursor_P1.gameObject.SetActive(true);
                    _menuVariables.CursorGeneric.gameObject.SetActive(true);
                    break;
                case MobileTeamSelectionPart1Variables.eAnimationList.Outro:
                    // If Initial cannot play, it comes straight back here as Initial, which
                    // matches no case, so the chain stops.
                    PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType.FrontPanel, MobileTeamSelectionPart1Variables.eAnimationList.Initial);
                    base.Hide();
                    OnLeft();
                    break;

                case MobileTeamSelectionPart1Variables.eAnimationList.SwapHomeAwayFlare:
                    PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType.LeftSwapHomeAway, MobileTeamSelectionPart1Variables.eAnimationList.SwapHomeAwayFlareOff);
                    PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType.RightSwapHomeAway, MobileTeamSelectionPart1Variables.eAnimationList.SwapHomeAwayFlareOff);
                    break;
            }
        }

        /// <summary>
        /// The controller is chosen by the controllerType index. When the array is missing, too
        /// short or the slot is null, the clip is reported as finished at once so the Intro/Outro
        /// flow keeps moving without animators.
        /// </summary>
        private void PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType controllerType, MobileTeamSelectionPart1Variables.eAnimationList animationType)
        {
            int controllerId = (int)controllerType, animationId = (int)animationType;
            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerId
                && _menuVariables.AnimationController[controllerId] != null)
            {
                PlayAnimation(_menuVariables.AnimationController[controllerId], animationId);

            }
            else
            {
                OnAnimationFinished(animationType);
            }
        }

        protected override void Init()
        {
            base.Init();

            Reset();
        }

        protected override void Reset()
        {
            base.Reset();

            // New TeamSelectionData per user drops the devices and team picks of the previous
            // setup.
            for (int playingUserId = 0; playingUserId < (int)PlayingUser.Count; ++playingUserId)
            {
                _teams[playingUserId] = new TeamSelectionData((PlayingUser)playingUserId);
            }

            SetPlayerCursorVisibility(CursorType.eP1, false);
            SetPlayerCursorVisibility(CursorType.eCPU, false);
            SetPlayerCursorVisibility(CursorType.eGenericCursor, false);

            if (_teamInfos != null)
            {
                // Unhooks OnTeamHover from every button, because SetTeamMenuDB adds it again and
                // would otherwise stack a second handler.
                foreach (GameObject uiObjectAlpha in _teamInfos.Keys)
                {
                    UIEventDeviceListener.Get(uiObjectAlpha).onItemFocused -= OnTeamHover;
                }
                // The all-star buttons are re-enabled before the map is cleared, because
                // GetButtonFromTeam needs _teamInfos to find them.
                SetAllStarTeamsEnable(true);
                _teamInfos.Clear();
                _teamAlpha.Clear();                
            }
            _teamInfos = null;

            if (_teamNav != null)
                _teamNav.Clear();
            _teamNav = null;
        }

        public void Setup(string screenTitle, GameFlowContextMgr.ContextUid screenState, List<TeamData> teamDB, GameFramework.Device player1Device, string player1Name, GameFramework.Device player2Device, string player2Name)
        {
            // These calls still see the previous _soloNavigation (false on first use), so in solo
            // mode all three turn off the generic cursor.
            SetPlayerCursorVisibility(CursorType.eP1, false);
            SetPlayerCursorVisibility(CursorType.eCPU, false);
            SetPlayerCursorVisibility(CursorType.eGenericCursor, false);
            // This must run before SetScreenState and the focus-group call, since both read
            // _teamInfos and _teamNav built here.
            SetTeamMenuDB(teamDB);
            SetScreenState(screenState);
            // Navigation wraps at the grid's edges both horizontally and vertically.
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_teamNav, PrimaryDevice, UINavigation.eLoopType.HorizontalAndVertical, UISound.SoundEvent.eGeneric);
            // Focuses the button of Player1's current pick, which SetScreenState has just set to
            // the default team.
            SetControlledUser(PlayingUser.Player1);
            _menuVariables.title.text = screenTitle;
            _menuVariables.cursor_P1.transform.localScale = kUnselectedScale;
            _menuVariables.CursorGeneric.transform.localScale = kUnselectedScale;
            // Clears focus for each Unity input device in the enum range from UnityInputDevice1 to
            // UnityInputDevice4, both included.
            for (GameFramework.Device device = GameFramework.Device.UnityInputDevice1; device <= GameFramework.Device.UnityInputDevice4; ++device)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(null, device, true);
            }
        }
        /// <summary>
        /// On a change of user, the user's current team button gets focus on the primary device,
        /// and each player's activate and deactivate object lists are toggled. The scale updates
        /// below run even without a change: the controlled user's data section grows to 1.2 and its
        /// cursor to kCursorScale, while the other user's section and cursor return to 1.
        /// </summary>
        public void SetControlledUser(PlayingUser user)
        {
            if (_controlledUser != user)
            {
                _controlledUser = user;
                UIScreenViewMgr.Instance.FocusController.SetFocus(GetButtonFromTeam(_teams[(int)user].TeamData.Team), PrimaryDevice, true);

                // Change team section data panel state
                SetActiveGameObjects(_menuVariables.Player1GameObjectToActivate, user == PlayingUser.Player1);
                SetActiveGameObjects(_menuVariables.Player1GameObjectToDeactivate, user != PlayingUser.Player1);

                SetActiveGameObjects(_menuVariables.Player2GameObjectToActivate, user == PlayingUser.Player2);
                SetActiveGameObjects(_menuVariables.Player2GameObjectToDeactivate, user != PlayingUser.Player2);
            }

            _menuVariables.Player1DataSection.transform.localScale = user == PlayingUser.Player1 ? kSelectedScale : kUnselectedScale;
            _menuVariables.cursor_P1.transform.localScale = user == PlayingUser.Player1 ? kCursorScale : kUnselectedScale;

            _menuVariables.Player2DataSection.transform.localScale = user == PlayingUser.Player2 ? kSelectedScale : kUnselectedScale;
            _menuVariables.cursor_CPU.transform.localScale = user == PlayingUser.Player2 ? kCursorScale : kUnselectedScale;            
        }

        public void SetActiveGameObjects(GameObject[] gameObjects, bool active)
        {
            foreach (GameObject item in gameObjects)
            {
                item.SetActive(active);
            }
        }

        /// <summary>
        /// Reads the device stored for the user in _teams, which Reset and SetScreenState fill.
        /// </summary>
        public GameFramework.Device GetPlayingUserDevice(PlayingUser playingUser)
        {
            return _teams[(int)playingUser].Device;
        }

        private void SetPlayingUserDevice(PlayingUser playingUser, GameFramework.Device device)
        {
            _teams[(int)playingUser].Device = device;
        }

        /// <summary>
        /// Subscribes to clip events; Destroy removes this handler before dropping the reference.
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<MobileTeamSelectionPart1Variables>();
            _menuVariables.OnAnimationFinished += OnAnimationFinished;

        }

        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            // Acts only on release, like the other input handlers.
            if (!isDown)
            {
                OnBackSelected();
            }
        }

        private void OnSelectInput(bool isDown, GameFramework.Device device)
        {
            // Selection passes on only if Player1's team is unlocked and, in two-sided mode,
            // Player2's is too; otherwise the press does nothing. Since IsLocked was just checked
            // false, both calls receive false as their third argument.
            if (!isDown && !_teams[(int)PlayingUser.Player1].TeamData.IsLocked
                && (_soloNavigation || !_teams[(int)PlayingUser.Player2].TeamData.IsLocked))
            {
                OnItemSelected(_teams[(int)PlayingUser.Player1], device, _teams[(int)PlayingUser.Player1].TeamData.IsLocked);
                if (!_soloNavigation)
                    OnItemSelected(_teams[(int)PlayingUser.Player2], device, _teams[(int)PlayingUser.Player2].TeamData.IsLocked);
            }
        }

        /// <summary>
        /// On release, a bumper gives control to Player1 (left) or Player2 (right) in two-sided
        /// mode. If that user already has control, or in solo mode, the bumper only resets that
        /// cursor's scale to 1. Action1 in two-sided mode dispatches eTeamSideSwapped and plays the
        /// flare when the first blue streak is already visible. It then turns on every streak that
        /// is not yet visible.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (!isDown)
            {
                GameFramework.Device p1Device = GetPlayingUserDevice(PlayingUser.Player1);
                GameFramework.Device p2Device = GetPlayingUserDevice(PlayingUser.Player2);
                switch (input)
                {
                    case UIFocusController.GenericInputs.LeftBumper:
                        if (!_soloNavigation && _controlledUser != PlayingUser.Player1)
                        {
                            SetControlledUser(PlayingUser.Player1);
                        }
                        else
                        {
                            _menuVariables.cursor_P1.transform.localScale = kUnselectedScale;
                        }

                        break;
                    case UIFocusController.GenericInputs.RightBumper:
                        if (!_soloNavigation && _controlledUser != PlayingUser.Player2)
                        {
                            SetControlledUser(PlayingUser.Player2);
                        }
                        else
                        {
                            _menuVariables.cursor_CPU.transform.localScale = kUnselectedScale;
                        }
                        break;
                    case UIFocusController.GenericInputs.Action1:
                        {
                            if (!_soloNavigation)
                            {
                                DispatchEvent(UIEventID.eTeamSideSwapped, this);
                                // Streaks
                                if (_menuVariables.BlueStreaks[0].gameObject.activeInHierarchy)
                                {
                                    PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType.LeftSwapHomeAway, MobileTeamSelectionPart1Variables.eAnimationList.SwapHomeAwayFlare);
                                    PlayScreenAnimation(MobileTeamSelectionPart1Variables.eAnimationControllerType.RightSwapHomeAway, MobileTeamSelectionPart1Variables.eAnimationList.SwapHomeAwayFlare);
                                }
                                for (int streakId = 0; streakId < _menuVariables.BlueStreaks.Length; ++streakId)
                                {
                                    if (!_menuVariables.BlueStreaks[streakId].gameObject.activeInHierarchy)
                                        _menuVariables.BlueStreaks[streakId].gameObject.SetActive(true);
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Runs when focus lands on a team button. It stores the button's team as the controlled
        /// user's pick. A random-team button instead hands off to RandomizeTeam, which moves focus
        /// to a concrete team and returns before the cursor or labels change.
        /// </summary>
        private void OnTeamHover(GameObject source, GameFramework.Device device)
        {
            CursorType cursorType = CursorType.eNoCursor;

            if (_controlledUser == PlayingUser.Player1)
            {
                cursorType = CursorType.eP1;
                _teams[(int)PlayingUser.Player1].TeamData = _teamInfos[source];
                if (_teamInfos[source].IsRandom)
                {
                    RandomizeTeam(device);
                    return;
                }
            }
            else if (_controlledUser == PlayingUser.Player2)
            {
                cursorType = CursorType.eCPU;
                _teams[(int)PlayingUser.Player2].TeamData = _teamInfos[source];
                if (_teamInfos[source].IsRandom)
                {
                    RandomizeTeam(device);
                    return;
                }
            }

            if (source != null)
            {
                SetPlayerCursorPosition(cursorType, source);
                // Both labels are rebuilt from the stored picks, so the user who is not controlled
                // keeps its previous team name.
                _menuVariables.Player1TeamLabel.text = _teams[(int)PlayingUser.Player1].TeamData.TeamName;
                if (!_soloNavigation)
                {
                    _menuVariables.Player2TeamLabel.text = _teams[(int)PlayingUser.Player2].TeamData.TeamName;
                }
            }
        }

        public void RandomizeTeam(GameFramework.Device device)
        {
            // The upper bound is exclusive. Exhibition mode draws from every eTeam below Count;
            // other contexts draw only below NormalTeamCount.
            int teams = _screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext ? (int)eTeam.Count : (int)eTeam.NormalTeamCount;
            eTeam team = (eTeam)UnityEngine.Random.Range(0, teams);
            
            // Locked and random entries are redrawn by recursion, and the outer call returns
            // without focusing. Every drawn team needs a button in _teamInfos, and at least one
            // eligible team must exist, or the redraw cannot end.
            if (_teamInfos[GetButtonFromTeam(team)].IsLocked || _teamInfos[GetButtonFromTeam(team)].IsRandom)
            {
                RandomizeTeam(device);
                return;
            }

            GameObject teamObject = GetButtonFromTeam(team);
            if (teamObject != null)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(teamObject, device, true);
            }
        }

        /// <summary>
        /// Focuses the team's button on that user's device and does nothing when the team has no
        /// button.
        /// </summary>
        public void SetTeamSelection(PlayingUser user, eTeam team)
        {
            GameObject teamObject = GetButtonFromTeam(team);
            if (teamObject != null)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(teamObject, GetPlayingUserDevice(user), true);
            }
        }

        /// <summary>
        /// eNoCursor and any other unmatched value return null.
        /// </summary>
        private UISprite GetPlayerCursor(CursorType cursorType)
        {
            switch (cursorType)
            {
                case CursorType.eGenericCursor:
                    return _menuVariables.CursorGeneric;
                case CursorType.eP1:
                    return _menuVariables.cursor_P1;
                case CursorType.eCPU:
                    return _menuVariables.cursor_CPU;
                default:
                    return null;
            }
        }

        /// <summary>
        /// In solo navigation every request is routed to the generic cursor. Only the sprite's
        /// enabled flag changes, not its GameObject.
        /// </summary>
        private void SetPlayerCursorVisibility(CursorType cursorType, bool isVisible)
        {
            CursorType actualCursorType = CursorType.eGenericCursor;
            if (!_soloNavigation)
            {
                actualCursorType = cursorType;
            }

            UISprite cursor = GetPlayerCursor(actualCursorType);
            cursor.enabled = isVisible;
        }

        /// <summary>
        /// Same solo routing as visibility. It leaves the cursor at the target button's world
        /// position, enlarged to kCursorScale.
        /// </summary>
        private void SetPlayerCursorPosition(CursorType cursorType, GameObject target)
        {
            CursorType actualCursorType = CursorType.eGenericCursor;
            if (!_soloNavigation)
            {
                actualCursorType = cursorType;
            }

            UISprite cursor = GetPlayerCursor(actualCursorType);
            cursor.transform.localScale = Vector3.one;
            cursor.transform.position = target.transform.position;
            cursor.transform.localScale = kCursorScale;
        }

        /// <summary>
        /// Linear search that returns the first button whose team matches, or null. It needs
        /// _teamInfos to be built, which SetTeamMenuDB does.
        /// </summary>
        private GameObject GetButtonFromTeam(eTeam team)
        {
            foreach (KeyValuePair<GameObject, TeamData> pair in _teamInfos)
            {
                if (pair.Value.Team == team)
                    return pair.Key;
            }
            return null;
        }

        public override void Destroy()
        {
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;

            base.Destroy();
        }

        public void EnableColliders(bool isEnabled)
        {
            // GetComponentsInChildren without includeInactive collects colliders only from active
            // objects under the variables component.
            Collider[] colliders = _menuVariables.GetComponentsInChildren<Collider>();
            foreach (Collider collider in colliders)
            {
                collider.collider.enabled = isEnabled;
            }
        }

        /// <summary>
        /// Exhibition mode is the only two-sided context; any other state sets solo navigation.
        /// Each button's SetInFocusAndActivate gets Select as its fake input in solo mode and an
        /// empty array otherwise. Player1 always takes the primary device. Contexts not listed
        /// below set only the device and fake inputs.
        /// </summary>
        private void SetScreenState(GameFlowContextMgr.ContextUid state)
        {
            _screenState = state;
            _soloNavigation = !(state == GameFlowContextMgr.ContextUid.eExhibitionModeContext);
            foreach (GameObject button in _teamInfos.Keys)
            {
                button.GetComponent<SetInFocusAndActivate>().InputsToFake = _soloNavigation ? new UIFocusController.GenericInputs[] { UIFocusController.GenericInputs.Select } : new UIFocusController.GenericInputs[0];
            }

            SetPlayingUserDevice(PlayingUser.Player1, PrimaryDevice);
            switch (state)
            {
                case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                    // In exhibition mode Player2 is driven by the Ai device. Player1 starts on
                    // Boston and Player2 on StLouis, each with its own cursor on that button.
                    SetPlayingUserDevice(PlayingUser.Player2, GameFramework.Device.Ai);

                    SetPlayerCursorVisibility(CursorType.eP1, true);
                    SetPlayerCursorVisibility(CursorType.eCPU, true);

                    CursorType[] cursorTypes = new CursorType[] { CursorType.eP1, CursorType.eCPU };
                    eTeam[] teams = new eTeam[] { kDefaultP1Team, kDefaultP2Team };
                    // The team and cursor arrays are indexed by (int)user, in the same order as
                    // the loop.
                    for (PlayingUser user = PlayingUser.Player1; user < PlayingUser.Count; user++)
                    {
                        _teams[(int)user].TeamData = _teamInfos[GetButtonFromTeam(teams[(int)user])];
                        SetPlayerCursorPosition(cursorTypes[(int)user], GetButtonFromTeam(teams[(int)user]));
                    }

                    _menuVariables.HomeAwayPanel.SetActive(true);
                    _menuVariables.Player2DataSection.SetActive(true);
                    _menuVariables.Player2PickTeamButton.SetActive(true);
                    _menuVariables.Player1PickTeamButton.SetActive(true);
                    break;
                case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                    // Season and stand-alone post-season show one generic cursor on Player1's
                    // default team and hide the second player's panels.
                    SetPlayerCursorVisibility(CursorType.eGenericCursor, true);
                    _teams[(int)PlayingUser.Player1].TeamData = _teamInfos[GetButtonFromTeam(kDefaultP1Team)];
                    SetPlayerCursorPosition(CursorType.eGenericCursor, GetButtonFromTeam(kDefaultP1Team));
                    _menuVariables.HomeAwayPanel.SetActive(false);
                    _menuVariables.Player2DataSection.SetActive(false);
                    _menuVariables.Player2PickTeamButton.SetActive(false);
                    _menuVariables.Player1PickTeamButton.SetActive(false);
                    break;
            }
        }

        public void SetTeamSide(PlayingUser playingUser, TeamSide choosenSide)
        {
            // Only a Home choice updates _homeTeam; an Away choice leaves it as it was.
            if (choosenSide == TeamSide.Home)
            {
                _homeTeam = playingUser;
            }

            UILabel playerSideUIText = null;
            // Any user other than Player1 writes Player2's label.
            if (playingUser == PlayingUser.Player1)
            {
                playerSideUIText = _menuVariables.Player1Side;
            }
            else
            {
                playerSideUIText = _menuVariables.Player2Side;
            }

            // The side text appears only in exhibition mode; in other contexts the label is
            // hidden.
            if (_screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext)
            {
                playerSideUIText.text = choosenSide == TeamSide.Home ? UILocalization.kHomeUniformLabel : UILocalization.kAwayUniformLabel;
                playerSideUIText.gameObject.SetActive(true);
            }
            else
            {
                playerSideUIText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Pairs teamsData[i] with the scene object named "btn" plus i. GameObject.Find returns
        /// only active objects, and an index with no match is skipped, which shifts later positions
        /// in the buttons list. Each kept button gets a UIObjectAlpha if it lacks one, an
        /// OnTeamHover hook and its renderer data.
        /// </summary>
        private void SetTeamMenuDB(List<TeamData> teamsData)
        {
            _teamInfos = new Dictionary<GameObject, TeamData>();
            _teamAlpha = new Dictionary<GameObject, UIObjectAlpha>();

            List<GameObject> buttons = new List<GameObject>();
            
            for (int teamId = 0; teamId < teamsData.Count; ++teamId)
            {
                GameObject button = GameObject.Find("btn" + teamId);

                if (button != null)
                {
                    
                    buttons.Add(button);

                    _teamInfos.Add(button, teamsData[teamId]);
                    UIObjectAlpha uiAlphaComponent = button.GetComponent<UIObjectAlpha>();
                    if (uiAlphaComponent == null)
                    {
                        uiAlphaComponent = button.AddComponent<UIObjectAlpha>();
                    }
                    _teamAlpha.Add(button, uiAlphaComponent);
                    
                    TeamSelectionRenderer teamRenderer = button.GetComponent<TeamSelectionRenderer>();

                    UIEventDeviceListener.Get(button).onItemFocused += OnTeamHover;
                    teamRenderer.SetData(teamsData[teamId]);
                }
            }
            // The grid reads buttons 0 to 32, so at least 33 buttons must be found. For example,
            // the first inner list is buttons 0, 5, 10, 15, 20 and 25. The last list holds buttons
            // 30, 32 and 31, with null slots.
            _teamNav = new List<List<GameObject>>()
                        {
                            new List<GameObject>() { buttons[0], buttons[5], buttons[10], buttons[15], buttons[20], buttons[25], },
                            new List<GameObject>() { buttons[1], buttons[6], buttons[11], buttons[16], buttons[21], buttons[26], },
                            new List<GameObject>() { buttons[2], buttons[7], buttons[12], buttons[17], buttons[22], buttons[27], },
                            new List<GameObject>() { buttons[3], buttons[8], buttons[13], buttons[18], buttons[23], buttons[28], },
                            new List<GameObject>() { buttons[4], buttons[9], buttons[14], buttons[19], buttons[24], buttons[29], },
                            new List<GameObject>() { buttons[30], null, buttons[32], buttons[32], null, buttons[31], },
                        };
        }

        /// <summary>
        /// Shows or hides the buttons for eTeam.NormalTeamCount and eTeam.NL_AllStar; a team with
        /// no button is skipped.
        /// </summary>
        public  void SetAllStarTeamsEnable(bool isEnable)
        {
            GameObject alAllStarButton = GetButtonFromTeam(eTeam.NormalTeamCount);
            if (alAllStarButton != null)
                alAllStarButton.SetActive(isEnable);

            GameObject nlAllStarButton = GetButtonFromTeam(eTeam.NL_AllStar);
            if (nlAllStarButton != null)
                nlAllStarButton.SetActive(isEnable);
        }

        /// <summary>
        /// Checks Player1 and then Player2 and keeps the later match, or returns Invalid if neither
        /// matches. The else branch applies only on the Player2 pass, when device is Ai, Player1
        /// holds Ai and Player2 does not; it then returns Player2.
        /// </summary>
        private PlayingUser GetPlayingUserFromDevice(GameFramework.Device device)
        {
            PlayingUser playingUser = PlayingUser.Invalid;
            for (PlayingUser user = PlayingUser.Player1; user <= PlayingUser.Player2; user++) 
            {
                if (GetPlayingUserDevice(user) == device)
                {
                    playingUser = user;
                }
                else if (device == GameFramework.Device.Ai && GetPlayingUserDevice(PlayingUser.Player1) == device)
                {
                    playingUser = user;
                    break;
                }
            }

            return playingUser;
        }
        #endregion
        #endregion // Functions
    }
}
