/*
 * Drives the mobile season calendar screen: it builds a reusable 6 by 7 grid of day cells for one
 * month and fills each cell with the user team's scheduled game, its result or its start time. It
 * also wires focus, select and bumper input to month navigation, starting the next game, standings
 * and uniform selection. Show sets labels, positions the month dots and plays the intro
 * animations, and the intro's completion, reported through OnAnimationFinished, turns on focus and
 * input listeners. Hide removes the listeners and plays the outros; the screen really hides only
 * when the count of finished outros reaches _numberOfOutroAnimations. SetNextGameDate must run
 * before SetVisualForMonth for the next-game cell to be found, and SetUniformPanelInfo must run
 * before a mobile uniform is picked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class CalendarView : UIScreenView
    {
        /// <summary>
        /// Passed as the year argument to every month-name format string in SetVisualForMonth, so
        /// the label shows this fixed year whatever the schedule dates are.
        /// </summary>
        protected const string kCurrentYear = "2014";

        // altering button by adding to depth instead of determining if it's selected from a list then put it
        // on top for rendering, was proven to work.
        protected const int WIDGET_DEPTH_INCREMENT = 2000;
        /// <summary>
        /// Negative, so neighbouring day cells overlap horizontally; with a 100-wide background,
        /// columns sit at x = 0, 80, 160 and so on.
        /// </summary>
        protected const float WIDTH_PADDING_BETWEEN_DAY = -20f;
        /// <summary>
        /// Negative, so rows overlap vertically; with a 60-high background, rows sit at y = 0, -55,
        /// -110 and so on.
        /// </summary>
        protected const float HEIGHT_PADDING_BETWEEN_DAY = -5f;

        private MainMenu3dSceneVariables _stadium3dScene;

        /// <summary>
        /// Target count checked by CheckAnimationsOutCount; Show resets it to 1 (front panel outro
        /// only) and OnSessionEnd raises it to 2 so the rings outro is also awaited.
        /// </summary>
        protected int _numberOfOutroAnimations = 1;
        /// <summary>
        /// Reset to 0 by Hide and incremented by each Outro or RingsOutro completion.
        /// </summary>
        protected int _currentOutroAnimationCount = 0;
        protected CalendarVariables _menuVariables;
        protected UIButtonPrompts _promptsBar;
        /// <summary>
        /// The 42 day cells in row-major order (index = column + row * 7), created on the first
        /// SetVisualForMonth call and reused afterwards.
        /// </summary>
        protected List<GameObject> _generatedDays = new List<GameObject>();
        /// <summary>
        /// Set true at the end of the first SetVisualForMonth; from then on cells are fetched from
        /// _generatedDays instead of being instantiated.
        /// </summary>
        protected bool _daysPrefabAreInstanciated = false;
        protected TeamUniformPanels _panels;
        protected TeamPanel.UniformChanged _onUniformChanged;

        protected GameSchedule _selectedSchedule;
        /// <summary>
        /// Holds every day cell ever created, including empty ones; entries are never removed, so
        /// focus handlers can always find a cell's variables.
        /// </summary>
        protected Dictionary<GameObject, CalendarDayVariable> _gameObjectToVariableMapping = new Dictionary<GameObject, CalendarDayVariable>();
        /// <summary>
        /// Only cells that show a game are keys; it is cleared and rebuilt on every
        /// SetVisualForMonth, so a missing key means "no game that day".
        /// </summary>
        protected Dictionary<GameObject, GameSchedule> _gameObjectToGameScheduleMapping = new Dictionary<GameObject, GameSchedule>();
        /// <summary>
        /// Rows of 7 cells handed to the focus controller; null entries stand for blank cells
        /// before day 1 or after the last day, so navigation skips them.
        /// </summary>
        protected List<List<GameObject>> _focusableButtons = null;
        /// <summary>
        /// The focused cell, also used as the cell to restore focus to after the intro or the
        /// uniform panel closes.
        /// </summary>
        protected GameObject _onFocusGameObject = null;
        protected int _currentMonthDisplayed = 0;
        /// <summary>
        /// The cell whose date matches _nextGameDay/_nextGameMonth in the displayed month, or null
        /// when that game is in another month.
        /// </summary>
        protected GameObject _nextGameFocus = null;
        protected int _nextGameDay = 0;
        protected int _nextGameMonth = 0;

        protected TeamData _teamData;
        protected bool _nextMatchIsHome = false;

        protected enum ePromptsState
        {
            None,
            CanPlayNextGame,
            GoToNextGame,
            Uniforms
        }
        /// <summary>
        /// Starts at None, so the first SetPrompts call with any other state always applies.
        /// </summary>
        protected ePromptsState _promptsState = ePromptsState.None;
        private bool _uniformsShowing = false;

        /// <summary>
        /// Cleared when the right panel intro or outro finishes; while true, Action2 does not open
        /// the uniform panel.
        /// </summary>
        public bool PanelIsAnimating = false;

        private MobileUniformMenu _mobileUniformMenu;
        /// <summary>
        /// Each month dot's original x, captured once so repeated Show calls offset from the same
        /// base instead of accumulating shifts.
        /// </summary>
        private float[] _monthDotsBaseX = null;

        public CalendarView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }

        public CalendarVariables MenuVariables
        {
            get
            {
                return _menuVariables;
            }
        }

        protected override void Reset()
        {
            base.Reset();
        }

        public override void Show()
        {
            base.Show();

            // Hooks focus handlers only for cells that already exist; cells created later by
            // SetVisualForMonth hook their own handlers at creation.
            foreach (GameObject dayObject in _gameObjectToVariableMapping.Keys)
            {
                UIEventDeviceListener.Get(dayObject).onItemFocused += OnDayFocused;
                UIEventDeviceListener.Get(dayObject).onItemUnfocused += OnDayUnfocused;
            }

            _menuVariables.ScreenTitle.text = UILocalization.kCalendarTitle;
            _menuVariables.SundayLabel.text = UILocalization.kCalendarDaySunday;
            _menuVariables.MondayLabel.text = UILocalization.kCalendarDayMonday;
            _menuVariables.TuesdayLabel.text = UILocalization.kCalendarDayTuesday;
            _menuVariables.WednesdayLabel.text = UILocalization.kCalendarDayWednesday;
            _menuVariables.ThursdayLabel.text = UILocalization.kCalendarDayThursday;
            _menuVariables.FridayLabel.text = UILocalization.kCalendarDayFriday;
            _menuVariables.SaturdayLabel.text = UILocalization.kCalendarDaySaturday;
            _menuVariables.HomeLabel.text = UILocalization.kCalendarHome;
            _menuVariables.RoadLabel.text = UILocalization.kCalendarRoad;

            // Shows the shared background; SetUniformPanelVisibility turns it off while the
            // uniform menu is open and back on when it closes.
            SetCommonBackgroundVisibility(true, "UIBackgroundLayer");

            // If the front panel has no animator, PlayScreenAnimation reports Intro finished at
            // once, so focus and input are enabled immediately.
            PlayScreenAnimation(CalendarVariables.eAnimationControllerType.FrontPanel, CalendarVariables.eAnimationList.Intro);

            // PlayRingsAnimation completes synchronously: RingsIntro is chained straight to
            // RingsIdle in On3dSceneAnimationFinished.
            PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsIntro);
            PlayStadiumAnimation(MainMenu3dSceneVariables.eAnimationList.StadiumIdle);

            PlayScreenAnimation(CalendarVariables.eAnimationControllerType.MobileGenericSection, CalendarVariables.eAnimationList.Intro);
            PlayScreenAnimation(CalendarVariables.eAnimationControllerType.MobileCenterSection, CalendarVariables.eAnimationList.Intro);

            // Reset here so a rings outro is awaited only if OnSessionEnd is called after this
            // Show.
            _numberOfOutroAnimations = 1;

            Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season;
            // The full season schedule; its first and last entries decide how many month dots are
            // used, so the list must not be empty.
            List<GameSchedule> currentMonthList = ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GenerateGameSchedule(season.UserTeam, season.SeasonType, true);

            // Number of months spanned, as an index: a schedule from April (4) to September (9)
            // gives 5, meaning dots 0 to 5.
            int lastMonthIndex = currentMonthList[currentMonthList.Count - 1].Date.Month - currentMonthList[0].Date.Month;
            // Half the unused dot slots out of 7 positions: for lastMonthIndex 5, (6 - 5) / 2 =
            // 0.5, which shifts visible dots 15 units right to centre them.
            float paddingValue = (6f - lastMonthIndex) / 2;
            // Captured only once so the offset below is always applied to the original layout.
            if (_monthDotsBaseX == null)
            {
                _monthDotsBaseX = new float[_menuVariables.MonthDots.Length];
                for (int i = 0; i < _menuVariables.MonthDots.Length; i++)
                {
                    _monthDotsBaseX[i] = _menuVariables.MonthDots[i].transform.localPosition.x;
                }
            }
            for (int i = 0; i < _menuVariables.MonthDots.Length; i++)
            {
                // Dots beyond the season's last month are hidden; dots within it are moved by 30
                // units per padding step from their base x.
                if (i > lastMonthIndex)
                {
                    _menuVariables.MonthDots[i].gameObject.SetActive(false);
                }
                else
                {
                    _menuVariables.MonthDots[i].transform.localPosition = new Vector3(
                        _monthDotsBaseX[i] + 30f * paddingValue,
                        _menuVariables.MonthDots[i].transform.localPosition.y,
                        _menuVariables.MonthDots[i].transform.localPosition.z
                        );
                }
            }

            // Called after the intro has been started; with animators present, input is still
            // enabled later, when the Intro completion arrives.
            OnEntered();
        }

        public override void Hide()
        {
            // Restarts the outro count before any outro can finish, including outros that complete
            // synchronously below.
            _currentOutroAnimationCount = 0;
            foreach (GameObject dayObject in _gameObjectToVariableMapping.Keys)
            {
                UIEventDeviceListener.Get(dayObject).onItemFocused -= OnDayFocused;
                UIEventDeviceListener.Get(dayObject).onItemUnfocused -= OnDayUnfocused;
            }

            // The day grid is hidden at once; the Intro completion handler is what shows it again.
            _menuVariables.DaySection.gameObject.SetActive(false);
            RemoveInputBackListener();
            RemoveInputSelectListener();
            RemoveInputGenericListener();
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);
            // Clearing focus with the listeners already removed means the unfocus handler no
            // longer runs for the previously focused cell.
            UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true);
            PlayScreenAnimation(CalendarVariables.eAnimationControllerType.FrontPanel, CalendarVariables.eAnimationList.Outro);

            // The rings outro is awaited only after OnSessionEnd raised the target to 2; otherwise
            // the front panel outro alone completes the hide.
            if (_numberOfOutroAnimations == 2)
            {
                PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsOutro);
            }

            PlayScreenAnimation(CalendarVariables.eAnimationControllerType.MobileGenericSection, CalendarVariables.eAnimationList.Outro);
            PlayScreenAnimation(CalendarVariables.eAnimationControllerType.MobileCenterSection, CalendarVariables.eAnimationList.Outro);
        }

        /// <summary>
        /// The enum values are used directly as indices into AnimationController, so slot order
        /// must follow eAnimationControllerType.
        /// </summary>
        private void PlayScreenAnimation(CalendarVariables.eAnimationControllerType controllerType, CalendarVariables.eAnimationList animationType)
        {
            int controllerIndex = (int)controllerType;
            int animationIndex = (int)animationType;
            // A missing or short controller array, or an empty slot, skips playback and reports
            // completion immediately so the Intro/Outro sequencing still progresses.
            if (_menuVariables.AnimationController != null &&
                _menuVariables.AnimationController.Length > controllerIndex &&
                _menuVariables.AnimationController[controllerIndex] != null)
            {
                PlayAnimation(_menuVariables.AnimationController[controllerIndex], animationIndex);
            }
            else
            {
                OnAnimationFinished(animationType);
            }
        }

        /// <summary>
        /// Receives completions both from the _menuVariables.OnAnimationFinished event and from
        /// skipped animations in PlayScreenAnimation.
        /// </summary>
        private void OnAnimationFinished(CalendarVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case CalendarVariables.eAnimationList.Intro:
                    // Input and focus are enabled only after the intro, so nothing can be selected
                    // while the screen is still animating in.
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    AddInputBackListener(OnBackInput);
                    AddInputSelectListener(OnSelectInput);
                    AddInputGenericListener(OnGenericInput);

                    _menuVariables.DaySection.gameObject.SetActive(true);

                    // _onFocusGameObject was chosen by SetVisualForMonth, normally the first
                    // unplayed game day, else the first day of the month.
                    if (_onFocusGameObject != null)
                    {
                        UIScreenViewMgr.Instance.FocusController.SetFocus(_onFocusGameObject, PrimaryDevice, true);
                    }

                    break;
                case CalendarVariables.eAnimationList.Outro:
                    // Returns the front panel to its Initial pose; any completion this produces is
                    // not Outro, so it is not counted again.
                    PlayScreenAnimation(CalendarVariables.eAnimationControllerType.FrontPanel, CalendarVariables.eAnimationList.Initial);
                    _currentOutroAnimationCount++;
                    // The comparison is an equality, so base.Hide and OnLeft run only when the
                    // count first hits the target.
                    CheckAnimationsOutCount();
                    break;
                case CalendarVariables.eAnimationList.RightPanelIntro:
                    PlayScreenAnimation(CalendarVariables.eAnimationControllerType.RightPanel, CalendarVariables.eAnimationList.RightPanelIdle);
                    PanelIsAnimating = false;
                    break;
                case CalendarVariables.eAnimationList.RightPanelOutro:
                    // Undoes the layer change made when Action2 opened the uniform panel, putting
                    // the front panel back on the foreground layer.
                    GameObject.Find("CalendarFrontPanel").layer = LayerMask.NameToLayer("UIForeground");
                    for (int i = 0; i < _panels.TeamPanel.Length; i++)
                    {
                        _panels.TeamPanel[i].SetPanelVisibility(false);
                    }
                    // Restores the day grid as the focus group, since opening the uniform panel
                    // replaced it.
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_focusableButtons, PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
                    UIScreenViewMgr.Instance.FocusController.SetFocus(_onFocusGameObject, PrimaryDevice, true);
                    _uniformsShowing = false;
                    PanelIsAnimating = false;
                    break;
            }
        }

        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<CalendarVariables>();

            // Road label background uses the same away colour as away game days, so the legend
            // matches the grid.
            _menuVariables.RoadBG.color = _menuVariables.CalendarConstants.AwayBackgroundColor;

            Transform promptsSection = uiObject.transform.FindChild("CalendarFrontPanel");
            Transform calendarPrompts = uiObject.transform.FindChild("CalendarPromptsPanel");
            // The uniform menu prefab is created under the front panel and then found again by
            // component search, so uiObject must contain only this one MobileUniformMenu.
            NGUITools.AddChild(promptsSection.gameObject, _menuVariables.MobileUniformMenu);
            _mobileUniformMenu = uiObject.GetComponentInChildren<MobileUniformMenu>();
            _mobileUniformMenu.OnUniformSelected += OnMobileUniformSelected;
            // Kept inactive until SetUniformPanelVisibility(true) calls its Show.
            _mobileUniformMenu.gameObject.SetActive(false);
            _mobileUniformMenu.SetLockedMenuTransform(calendarPrompts);

            Transform container = uiObject.transform.FindChild("Calendar3DPanel");

            // Team uniform panels are created under the 3D panel and start fully hidden; they are
            // shown only through the uniform flow.
            _panels = Utilities.CreateAndAttachToObject<TeamUniformPanels>(_menuVariables.TeamUniformPanelsPrefab, container);
            _panels.transform.localScale = Vector3.one;
            for (int i = 0; i < _panels.TeamPanel.Length; i++)
            {
                _panels.TeamPanel[i].SetPanelVisibility(false);
                _panels.TeamPanel[i].SetPlayerNameVisibility(false);
                _panels.TeamPanel[i].SetReadyFlag(false, false);
                _panels.TeamPanel[i].SetTeamSideVisibility(false);
                _panels.TeamPanel[i].SetUniformText();
            }

            // Slots 1 and 2 are replaced with the panel containers' Animators, so controller types
            // with those values animate the left and right uniform containers.
            _menuVariables.AnimationController[1] = _panels.transform.FindChild("ContainerLeft").GetComponent<Animator>();
            _menuVariables.AnimationController[2] = _panels.transform.FindChild("ContainerRight").GetComponent<Animator>();

            // Animation completions arrive through this event; Destroy unsubscribes it.
            _menuVariables.OnAnimationFinished += OnAnimationFinished;
        }

        protected void SetPrompts(ePromptsState promptsState)
        {
            // Repeated calls with the same state do nothing, so focusing several cells in a row
            // does not reset the prompts each time.
            if (_promptsState != promptsState)
            {
                _promptsState = promptsState;
                if (_promptsBar != null)
                {
                    // _promptsBar is never assigned in this class, so this runs only if a derived
                    // class sets it.
                    _promptsBar.RemoveAllPrompts();
                }

                switch (promptsState)
                {
                    case ePromptsState.CanPlayNextGame:
                        _menuVariables.MobileNextGameLabel.text = Localization.instance.Get("MobileCalendarPlay");
                        break;
                    case ePromptsState.GoToNextGame:
                        _menuVariables.MobileNextGameLabel.text = Localization.instance.Get("MobileCalendarNextGame");
                        break;
                    // Uniforms changes the stored state but leaves the next-game label unchanged.
                    case ePromptsState.Uniforms:
                        break;
                }
            }
        }

        /// <summary>
        /// Shows "play" when the focused cell is the next game's day and "next game" otherwise;
        /// with no next game in this month, any non-null cell gets "next game".
        /// </summary>
        protected void SetCalendarPrompts(GameObject go)
        {
            if (go == _nextGameFocus)
            {
                SetPrompts(ePromptsState.CanPlayNextGame);
            }
            else
            {
                SetPrompts(ePromptsState.GoToNextGame);
            }
        }

        /// <summary>
        /// Raised by the cell's UIEventDeviceListener; go must be a generated day cell, or the
        /// mapping lookup throws KeyNotFoundException.
        /// </summary>
        public void OnDayFocused(GameObject go, GameFramework.Device device)
        {
            SetCalendarPrompts(go);
            _onFocusGameObject = go;
            CalendarDayVariable d = _gameObjectToVariableMapping[go];
            GameSchedule schedule = null;
            // TryGetValue leaves schedule null for days without a game, so _selectedSchedule
            // becomes null there.
            _gameObjectToGameScheduleMapping.TryGetValue(go, out schedule);
            _selectedSchedule = schedule;
            d.SelectedLayout.SetActive(true);
            d.UnselectedLayout.SetActive(false);

            // The true argument includes inactive children, so widgets in currently hidden layouts
            // are raised too and stay balanced with the unfocus step.
            UIWidget[] allWidget = go.GetComponentsInChildren<UIWidget>(true);

            foreach (UIWidget w in allWidget)
            {
                // Raises the whole cell above its overlapping neighbours; OnDayUnfocused subtracts
                // the same amount, so focus and unfocus must come in pairs to keep depths stable.
                w.depth += WIDGET_DEPTH_INCREMENT;
            }
        }

        public void OnDayUnfocused(GameObject go, GameFramework.Device device)
        {
            CalendarDayVariable d = _gameObjectToVariableMapping[go];
            // Same result as the TryGetValue in OnDayFocused: null for days without a game.
            GameSchedule schedule = _gameObjectToGameScheduleMapping.ContainsKey(go) ? _gameObjectToGameScheduleMapping[go] : null;
            d.SelectedLayout.SetActive(false);
            // Only game days get the unselected layout back; no-game days keep it hidden, matching
            // how SetVisualForMonth left them.
            if (schedule != null)
            {
                d.UnselectedLayout.SetActive(true);
            }

            UIWidget[] allWidget = go.GetComponentsInChildren<UIWidget>(true);

            foreach (UIWidget w in allWidget)
            {
                w.depth -= WIDGET_DEPTH_INCREMENT;
            }
        }


        /// <summary>
        /// Stored only; SetVisualForMonth compares them with monthIndex and each day number to pick
        /// _nextGameFocus, so this must be called before it.
        /// </summary>
        public void SetNextGameDate(int day, int month)
        {
            _nextGameDay = day;
            _nextGameMonth = month;
        }

        /// <summary>
        /// matchForTheMonth must be non-empty and sorted by day, and its first entry decides the
        /// month shown; resultForTheMonth holds results in the same order, one for each game
        /// already played.
        /// </summary>
        public void SetVisualForMonth(List<GameSchedule> matchForTheMonth, List<LWGameScore> resultForTheMonth, eTeam userTeam, int monthIndex, bool initSetup = false)
        {
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);
            // Rebuilt below from this month's games; cells from the previous month lose their
            // schedules.
            _gameObjectToGameScheduleMapping.Clear();
            CYVERATeamInfo homeTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(userTeam);

            GameObject dayPrefab = _menuVariables.DayPrefab;
            // Weekday of the 1st, with Sunday as 0, which is how many leading cells in the first
            // row stay blank.
            DayOfWeek firstDayOffsetValue = new DateTime(matchForTheMonth[0].Date.Year, matchForTheMonth[0].Date.Month, 1).DayOfWeek;
            bool wasDefaultFocusSet = false;
            int indexIntoGameSchedule = 0;
            int currentVisibleGameDay = 0;
            // A new grid list is built each call, and focus targets are reset so nothing points at
            // last month's cells.
            _focusableButtons = new List<List<GameObject>>();
            _onFocusGameObject = null;
            _nextGameFocus = null;

            _currentMonthDisplayed = monthIndex;

            if (UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice) != null)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true);
            }

            // 6 rows by 7 columns = 42 cells, enough for any month: a 31-day month starting on
            // Saturday needs 6 + 31 = 37 cells.
            for (int i = 0; i < 6; i++)
            {
                List<GameObject> row = new List<GameObject>();
                for (int ii = 0; ii < 7; ii++)
                {
                    GameObject currentDay = null;
                    CalendarDayVariable currentDayVar = null;
                    if (_daysPrefabAreInstanciated)
                    {
                        // Reuse path: same row-major index as cells were created in, so each
                        // position keeps its cell.
                        currentDay = _generatedDays[ii + i * 7];
                        currentDayVar = _gameObjectToVariableMapping[currentDay];
                    }
                    else
                    {
                        // First-call path: the cell is instantiated, parented to the day section
                        // and laid out once; positions are never recomputed later.
                        currentDay = (GameObject)UnityEngine.Object.Instantiate(dayPrefab);
                        currentDay.transform.parent = _menuVariables.DaySection;

                        // The events only need to be hooked only once because the gui instances are reused
                        UIEventDeviceListener.Get(currentDay).onItemFocused += OnDayFocused;
                        UIEventDeviceListener.Get(currentDay).onItemUnfocused += OnDayUnfocused;

                        currentDayVar = currentDay.GetComponent<CalendarDayVariable>();
                        currentDay.transform.localPosition = Vector3.zero;
                        currentDay.transform.localRotation = Quaternion.identity;
                        currentDay.transform.localScale = Vector3.one;
                        _gameObjectToVariableMapping.Add(currentDay, currentDayVar);
                        currentDay.transform.localPosition = new Vector3(
                            ii * currentDayVar.GameDayBackground.width + ii * WIDTH_PADDING_BETWEEN_DAY,
                            -(i * currentDayVar.GameDayBackground.height + i * HEIGHT_PADDING_BETWEEN_DAY),
                            0);
                    }

                    // A cell is a real day if it is at or after the 1st's weekday in row 0 (or in
                    // any later row) and days remain: for a 30-day month starting Wednesday (3),
                    // cells 3 to 32 hold days 1 to 30.
                    if ((ii >= (int)firstDayOffsetValue || i > 0) &&
                        currentVisibleGameDay < DateTime.DaysInMonth(matchForTheMonth[0].Date.Year, matchForTheMonth[0].Date.Month))
                    {
                        // Falls back to the first real day of the month unless a cell was already
                        // chosen.
                        _onFocusGameObject = _onFocusGameObject != null ? _onFocusGameObject : currentDay;
                        row.Add(currentDay);
                        currentVisibleGameDay++;
                        currentDayVar.EmptyDaySection.SetActive(false);
                        currentDayVar.GameDaySection.SetActive(true);
                        currentDay.collider.enabled = true;
                        currentDayVar.DayNumber.text = currentVisibleGameDay.ToString();
                        currentDayVar.SelectedLayout.SetActive(false);

                        // Games are consumed in order: only the game at indexIntoGameSchedule is
                        // compared, so an unsorted list would leave later games unmatched.
                        bool dayHasGame = matchForTheMonth.Count > indexIntoGameSchedule &&
                            currentVisibleGameDay == matchForTheMonth[indexIntoGameSchedule].Date.Day;

                        if (dayHasGame)
                        {
                            // SetNextGameDate compares month against monthIndex (the displayed
                            // page), not the calendar month of the dates.
                            if (_nextGameMonth == monthIndex && _nextGameDay == currentVisibleGameDay)
                            {
                                _nextGameFocus = currentDay;
                            }

                            GameSchedule sched = matchForTheMonth[indexIntoGameSchedule];
                            // A game counts as played when a result exists at its index: with 3
                            // results, games 0 to 2 are played and game 3 onward are not.
                            bool playerHasPlayed = resultForTheMonth.Count > indexIntoGameSchedule;

                            // The first unplayed game overrides the first-day fallback, so the
                            // screen opens on the upcoming game.
                            if (!playerHasPlayed && !wasDefaultFocusSet)
                            {
                                _onFocusGameObject = currentDay;
                                wasDefaultFocusSet = true;
                            }

                            // If this is an all star game, some objects need to be overwritten to the corresponding all star team id.
                            eTeam playerTeam = sched.IsAllStarGame ? userTeam.CorrespondingAllStar() : userTeam;

                            TeamSide playerTeamSide = sched.GetPlayerSide(playerTeam);

                            _gameObjectToGameScheduleMapping.Add(currentDay, sched);

                            // Shows the other team: the away team when the user is home, otherwise
                            // the home team.
                            CYVERATeamInfo opponentOrHostTeamInfo = playerTeamSide == TeamSide.Home ? ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(sched.AwayTeam) : ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(sched.HomeTeam);

                            currentDayVar.UnselectedLayout.SetActive(true);
                            // Status icon and win/loss text are visible only for played games.
                            currentDayVar.UnselectedStatusIcon.gameObject.SetActive(playerHasPlayed);
                            currentDayVar.UnselectedGameStatus.gameObject.SetActive(playerHasPlayed);
                            currentDayVar.UnselectedTeamInitial.text = opponentOrHostTeamInfo.Abbreviation;
                            currentDayVar.SelectedTeamIcon.gameObject.SetActive(true);

                            currentDayVar.SelectedTeamIcon.spriteName = UIConfig.TeamLogoPrefixPath + opponentOrHostTeamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath;

                            if (playerHasPlayed)
                            {
                                LWGameScore score = resultForTheMonth[indexIntoGameSchedule];
                                bool gameWasWon = score.WinningSide == playerTeamSide;
                                string winOrLoseString = gameWasWon ? UILocalization.kCalendarWinAbbreviation : UILocalization.kCalendarLoseAbbreviation;
                                currentDayVar.UnselectedBadgeWin.SetActive(gameWasWon);
                                currentDayVar.UnselectedBadgeLose.SetActive(!gameWasWon);
                                currentDayVar.UnselectedGameStatus.text = winOrLoseString;

                                currentDayVar.SelectedBadgeUnplayed.SetActive(false);
                                currentDayVar.SelectedBadgeWin.SetActive(gameWasWon);
                                currentDayVar.SelectedBadgeLose.SetActive(!gameWasWon);
                                currentDayVar.SelectedGameStatus.color = _menuVariables.CalendarConstants.StatusTextColorIfPlayed;
                                // Score text always lists the winner's runs first, then the
                                // loser's, with the W or L abbreviation.
                                currentDayVar.SelectedGameStatus.text = string.Format(UILocalization.kCalendarScoreFormat, winOrLoseString, score.GetTeamRuns(score.WinningSide), score.GetTeamRuns(score.WinningSide.OtherSide()));
                                if (sched.AwayTeam == playerTeam)
                                {
                                    currentDayVar.SelectedGameInfo.text = string.Format(UILocalization.kCalendarPlayedAwayGameInfoFormat, opponentOrHostTeamInfo.Abbreviation);
                                }
                                else
                                {
                                    currentDayVar.SelectedGameInfo.text = string.Format(UILocalization.kCalendarPlayedHomeGameInfoFormat, opponentOrHostTeamInfo.Abbreviation);
                                }
                            }
                            else
                            {
                                currentDayVar.UnselectedBadgeLose.SetActive(false);
                                currentDayVar.UnselectedBadgeWin.SetActive(false);

                                currentDayVar.SelectedGameStatus.text = opponentOrHostTeamInfo.Abbreviation;
                                currentDayVar.SelectedGameStatus.color = _menuVariables.CalendarConstants.StatusTextColorIfUnplayed;
                                currentDayVar.SelectedBadgeWin.SetActive(false);
                                currentDayVar.SelectedBadgeLose.SetActive(false);
                                currentDayVar.SelectedBadgeUnplayed.SetActive(true);

                                // Converts to a 12-hour clock: 19:30 gives 7. When the remainder
                                // is 0 the raw hour is used, so 12:00 shows 12 and 00:00 shows 0.
                                int hour = sched.Date.Hour % 12;

                                if (hour == 0)
                                {
                                    hour = sched.Date.Hour;
                                }

                                if (sched.AwayTeam == playerTeam)
                                {
                                    // Minutes are zero-padded to two digits, so 7:05 displays as 7
                                    // and "05".
                                    currentDayVar.SelectedGameInfo.text = string.Format(UILocalization.kCalendarUnplayedAwayGameInfoFormat, hour, sched.Date.Minute.ToString("D2"));
                                }
                                else
                                {
                                    currentDayVar.SelectedGameInfo.text = string.Format(UILocalization.kCalendarUnplayedHomeGameInfoFormat, hour, sched.Date.Minute.ToString("D2"));
                                }
                            }

                            // Home games use the user team's colour, and all other game days use
                            // the away colour.
                            currentDayVar.GameDayBackground.color = sched.HomeTeam == playerTeam ? homeTeamInfo.Color : _menuVariables.CalendarConstants.AwayBackgroundColor;

                            // Advances only on a matched day, so the next comparison targets the
                            // following scheduled game.
                            indexIntoGameSchedule++;
                        }
                        else
                        {
                            // No-game days clear every selected-layout element so nothing remains
                            // from a previous month's use of this cell.
                            currentDayVar.GameDayBackground.color = _menuVariables.CalendarConstants.NoGameBackgroundColor;
                            currentDayVar.SelectedGameInfo.text = string.Empty;
                            currentDayVar.SelectedGameStatus.text = string.Empty;
                            currentDayVar.SelectedTeamIcon.gameObject.SetActive(false);
                            currentDayVar.SelectedBadgeWin.SetActive(false);
                            currentDayVar.SelectedBadgeLose.SetActive(false);
                            currentDayVar.SelectedBadgeUnplayed.SetActive(false);
                            currentDayVar.UnselectedLayout.SetActive(false);
                        }
                    }
                    else
                    {
                        // Blank cells get no collider and a null slot in the focus row, so they
                        // can be neither clicked nor navigated to.
                        currentDay.collider.enabled = false;
                        row.Add(null);
                        currentDayVar.EmptyDaySection.SetActive(true);
                        currentDayVar.GameDaySection.SetActive(false);
                    }

                    if (!_daysPrefabAreInstanciated)
                    {
                        _generatedDays.Add(currentDay);
                    }
                }
                _focusableButtons.Add(row);
            }

            // The grid goes to the focus controller only after every row is built, with no
            // wrap-around at the edges.
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_focusableButtons, PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
            if (_onFocusGameObject != null)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(_onFocusGameObject, PrimaryDevice, true);
                // Refreshes the prompt label for the default cell, since focusing it here may not
                // pass through OnDayFocused.
                SetCalendarPrompts(_onFocusGameObject);
            }

            _menuVariables.ScreenTitleIcon.spriteName = UIConfig.TeamLogoPrefixPath + homeTeamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath;
            _menuVariables.HomeBG.color = homeTeamInfo.Color;
            // Month values 1 to 12 become 0 to 11 and pick January to December; any other value
            // leaves the label unchanged.
            switch (matchForTheMonth[0].Date.Month - 1)
            {
                case 0:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthJanuary, kCurrentYear);
                    break;
                case 1:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthFebruary, kCurrentYear);
                    break;
                case 2:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthMarch, kCurrentYear);
                    break;
                case 3:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthApril, kCurrentYear);
                    break;
                case 4:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthMay, kCurrentYear);
                    break;
                case 5:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthJune, kCurrentYear);
                    break;
                case 6:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthJuly, kCurrentYear);
                    break;
                case 7:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthAugust, kCurrentYear);
                    break;
                case 8:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthSeptember, kCurrentYear);
                    break;
                case 9:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthOctober, kCurrentYear);
                    break;
                case 10:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthNovember, kCurrentYear);
                    break;
                case 11:
                    _menuVariables.MonthLabel.text = string.Format(UILocalization.kCalendarMonthDecember, kCurrentYear);
                    break;
            }

            for (int i = 0; i < _menuVariables.MonthDots.Length; i++)
            {
                // monthIndex is the dot index, so only the dot for the displayed page is drawn
                // active.
                _menuVariables.MonthDots[i].spriteName = i == monthIndex ? _menuVariables.DotActiveSpriteName : _menuVariables.DotInactiveSpriteName;
            }
            // During initial setup the grid stays hidden until the Intro completion shows it.
            _menuVariables.DaySection.gameObject.SetActive(!initSetup);
            _daysPrefabAreInstanciated = true;
        }

        /// <summary>
        /// The two branches restore focus differently: showing hands control to the mobile uniform
        /// menu, and hiding puts the day grid back as the focus group.
        /// </summary>
        public void SetUniformPanelVisibility(bool visible)
        {
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);
            if (visible)
            {
                // Hides the objects in MobileGameObjectToHideOnUniformMenu while the menu is open;
                // OnMobileUniformSelected shows them again.
                OnShowUniformMenu(false);
                SetCommonBackgroundVisibility(false, "UIBackgroundLayer");

                TeamSide side = _nextMatchIsHome ? TeamSide.Home : TeamSide.Away;
                // Matches the saved uniform to the match side: a home match switches a saved Away
                // to Home and an away match switches Home to Away; any other saved type is kept.
                bool isHomeOrAllStarHome = side == TeamSide.Home;
                Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season;
                if (isHomeOrAllStarHome && season.LastUniformType == eUniformType.Away)
                {
                    season.LastUniformType = eUniformType.Home;
                }
                else if (!isHomeOrAllStarHome && season.LastUniformType == eUniformType.Home)
                {
                    season.LastUniformType = eUniformType.Away;
                }
                // Needs SetUniformPanelInfo to have run first, because _teamData is read here.
                _mobileUniformMenu.Show(side, _teamData.Team, season.LastUniformType);
            }
            else
            {
                SetCommonBackgroundVisibility(true, "UIBackgroundLayer");
                for (int i = 0; i < _panels.TeamPanel.Length; i++)
                {
                    _panels.TeamPanel[i].SetPanelVisibility(visible);
                }
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_focusableButtons, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
                // Puts focus back on the last focused day cell.
                UIScreenViewMgr.Instance.FocusController.SetFocus(_onFocusGameObject, true);
                _uniformsShowing = false;
            }
        }

        /// <summary>
        /// Each call adds the callback to every team panel again; Destroy later removes only the
        /// callback stored by the latest call.
        /// </summary>
        public void SetUniformPanelInfo(TeamData teamData, bool isHome, TeamPanel.UniformChanged callback)
        {
            _teamData = teamData;
            _nextMatchIsHome = isHome;
            _onUniformChanged = callback;
            Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season;
            // Same home/away alignment of the saved uniform as in SetUniformPanelVisibility, done
            // here so it is already right before the menu opens.
            if (isHome && season.LastUniformType == eUniformType.Away)
            {
                season.LastUniformType = eUniformType.Home;
            }
            else if (!isHome && season.LastUniformType == eUniformType.Home)
            {
                season.LastUniformType = eUniformType.Away;
            }
            for (int i = 0; i < _panels.TeamPanel.Length; i++)
            {
                _panels.TeamPanel[i].OnUniformChanged += callback;
            }
        }

        /// <summary>
        /// Compares focus with _nextGameFocus; when the next game is not in the displayed month
        /// that field is null, so this holds only while nothing is focused.
        /// </summary>
        private bool CanPlayNextGame()
        {
            return UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice) == _nextGameFocus;
        }

        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            // While the mobile uniform menu is open, back, select and generic input are all
            // ignored here.
            if (_mobileUniformMenu.IsMenuShowed)
            {
                return;
            }
            // Back reacts only on press and only for the primary device.
            if (isDown && device == PrimaryDevice)
            {
                OnBackSelected();
            }
        }

        private void OnSelectInput(bool isDown, GameFramework.Device device)
        {
            if (_mobileUniformMenu.IsMenuShowed)
            {
                return;
            }
            if (device == PrimaryDevice)
            {
                if (isDown)
                {
                    // On the next game's cell, select plays the ready and start sounds and
                    // continues; on any other cell it asks for a jump to another month.
                    if (CanPlayNextGame())
                    {
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eReady);
                        UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eStartGame);
                        OnContinueSelected();
                    }
                    else
                    {
                        DispatchEvent(UIEventID.eJumpMonth, null);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the next Hide wait for the rings outro as well; Show resets this to 1.
        /// </summary>
        public void OnSessionEnd()
        {
            _numberOfOutroAnimations = 2;
        }

        private void On3dSceneAnimationFinished(MainMenu3dSceneVariables.eAnimationList clip)
        {
            switch (clip)
            {
                // RingsIdle is not handled, so the chain stops after this second call.
                case MainMenu3dSceneVariables.eAnimationList.RingsIntro:
                    PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsIdle);
                    break;
                case MainMenu3dSceneVariables.eAnimationList.RingsOutro:
                    PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsInitial);
                    // A rings outro counts toward the same total as the front panel outro.
                    _currentOutroAnimationCount++;
                    CheckAnimationsOutCount();
                    break;
            }
        }

        private void CheckAnimationsOutCount()
        {
            if (_currentOutroAnimationCount == _numberOfOutroAnimations)
            {
                base.Hide();
                OnLeft();
            }
        }

        /// <summary>
        /// No animation is played: the clip is passed straight to the completion handler, so intro
        /// and outro chains run at once.
        /// </summary>
        public void PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList animationType)
        {
            On3dSceneAnimationFinished(animationType);
        }

        public void PlayStadiumAnimation(MainMenu3dSceneVariables.eAnimationList animationType)
        {
        }

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (_mobileUniformMenu.IsMenuShowed)
            {
                return;
            }
            if (device == PrimaryDevice)
            {
                if (isDown)
                {
                    switch (input)
                    {
                        case UIFocusController.GenericInputs.Action1:
                            DispatchEvent(UIEventID.eShowStandings, device);
                            break;
                        case UIFocusController.GenericInputs.Action2:
                            if (!PanelIsAnimating)
                            {
                                // Moves the front panel to the UI layer while the uniform panel is
                                // open; the RightPanelOutro completion moves it back to
                                // UIForeground.
                                GameObject.Find("CalendarFrontPanel").layer = LayerMask.NameToLayer("UI");
                                DispatchEvent(UIEventID.eShowUniformPanel, device);
                            }
                            break;
                        case UIFocusController.GenericInputs.LeftBumper:
                            // The bumper prompt is pressed visually only when uniforms are not
                            // showing, but the month change is dispatched either way.
                            if (!_uniformsShowing)
                            {
                                UICamera.Notify(_menuVariables.LbPrompt, "OnPress", true);
                            }
                            DispatchEvent(UIEventID.eMonthDecrease, null);
                            break;
                        case UIFocusController.GenericInputs.RightBumper:
                            if (!_uniformsShowing)
                            {
                                UICamera.Notify(_menuVariables.RbPrompt, "OnPress", true);
                            }
                            DispatchEvent(UIEventID.eMonthIncrease, null);
                            break;
                        default:
                            break;
                    }
                }
                else if (input == UIFocusController.GenericInputs.LeftBumper)
                {
                    UICamera.Notify(_menuVariables.LbPrompt, "OnPress", false);
                }
                else if (input == UIFocusController.GenericInputs.RightBumper)
                {
                    UICamera.Notify(_menuVariables.RbPrompt, "OnPress", false);
                }
            }
        }

        public override void Destroy()
        {
            // Unsubscribed before _menuVariables is cleared, since the reference is needed to
            // reach the event.
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;
            if (_promptsBar != null)
            {
                _promptsBar.Destroy();
            }
            for (int i = 0; i < _panels.TeamPanel.Length; i++)
            {
                // Removes only the stored callback and then clears each panel slot, so _panels
                // must still exist when Destroy runs.
                _panels.TeamPanel[i].OnUniformChanged -= _onUniformChanged;
                _panels.TeamPanel[i] = null;
            }
            _onUniformChanged = null;
            base.Destroy();
        }

        /// <summary>
        /// Restores the hidden screen objects and reports the pick through the callback from
        /// SetUniformPanelInfo with a null sender; calling this before that callback is set throws
        /// NullReferenceException.
        /// </summary>
        private void OnMobileUniformSelected(int uniformIndex)
        {
            OnShowUniformMenu(true);
            _onUniformChanged.Invoke(null, uniformIndex);
        }

        /// <summary>
        /// The show argument is applied to every listed object: false hides them while the uniform
        /// menu is open, true shows them again.
        /// </summary>
        private void OnShowUniformMenu(bool show)
        {
            foreach (GameObject go in _menuVariables.MobileGameObjectToHideOnUniformMenu)
            {
                go.SetActive(show);
            }
        }
    }
}
