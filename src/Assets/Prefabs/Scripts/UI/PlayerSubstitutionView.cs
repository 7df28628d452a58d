/*
 * Drives a two-sided substitution screen where each side (panel 0 on the left, panel 1 on the
 * right) shows a pitcher-of-the-day card, a scrollable list of replacement players for one device,
 * or both. The substitution type and the device that started the substitution, stored by
 * SetSubstitutionType, decide which panel is centred, which is hidden, which focus events count
 * and when the select sound plays. Show and Hide run the intro and outro handling, which attaches
 * and detaches the input listeners. Focus and scroll-list events flow into OnScrollListEvent,
 * which remembers the focused player and dispatches an item-selection event, and OnSelectInput
 * confirms it. For a computer side, AutoSelectFrame steps the focus one row per call until it
 * reaches the wanted player and then fires a release on it.
 */
using System;
using System.Collections.Generic;
using Game.EventData;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class PlayerSubstitutionView : UIScreenView
    {
        /// <summary>
        /// Per-side set of scene references, indexed by panel id: 0 for the left side and 1 for the
        /// right.
        /// </summary>
        [Serializable]
        public class PlayerSubstitutionPanel
        {
            public GameObject Panel;
            public GameObject PlayerSelectView;
            public GameObject PitcherOfTheDayView;
            public PitcherOfDayRenderer PitcherOfTheDayRenderer;
            public GameObject MenuContainer;
            public MenuProperties[] MenuProps;
            public UISprite TeamColor;
            public UISprite TeamLogo;
            public UILabel PlayerName;
        }

        /// <summary>
        /// Authored layout of a player list for one list length; GetMenuproperties picks the entry
        /// whose ButtonsNumber equals the number of players.
        /// </summary>
        [Serializable]
        public class MenuProperties
        {
            public int ButtonsNumber;
            public Vector3 StartPosition;
            public Vector3 DeltaBetweenButtons;
        }

        private enum MobileInputLayout
        {
            InitialSelection,
            InGameSelection
        }

        /// <summary>
        /// Passed to every scroll list as the number of rows it shows.
        /// </summary>
        private const int kMaxNumberOfVisibleItems = 5;
        /// <summary>
        /// Fallback layouts used when no MenuProperties entry matches the player count: each side
        /// has its own start position, and both step 70 units down per row.
        /// </summary>
        private readonly Vector3 kLeftMenuStartPos = new Vector3(16.5f, -10.2f, 0);
        private readonly Vector3 kLeftMenuButtonDelta = new Vector3(0, -70, 0);
        private readonly Vector3 kRightMenuStartPos = new Vector3(-226.3f, -91.3f, 0);
        private readonly Vector3 kRightMenuButtonDelta = new Vector3(0, -70, 0);
        /// <summary>
        /// Added to a centred panel after its x is zeroed, indexed by panel id, so the left panel
        /// ends at x -11.9 and the right at x 224, with y and z kept.
        /// </summary>
        private Vector3[] kPanelOffsetWhenCentered = new Vector3[] { new Vector3(-11.9f, 0f, 0f), new Vector3(224f, 0f, 0f) };


        /// <summary>
        /// Component on the screen object, fetched in ResolveAssets; panels, labels, prefabs and
        /// animation events are all reached through it.
        /// </summary>
        private PlayerSubstitutionVariables _menuVariables;

        protected UIButtonPrompts _promptsBar;
        /// <summary>
        /// One scroll list per device; an entry is replaced when a new menu is built for that
        /// device and emptied only by Reset.
        /// </summary>
        private Dictionary<Device, UIScrollList<PlayerSubstitutionData>> _substitutionCollection;
        /// <summary>
        /// Its count picks the panel for the next pitcher-of-the-day card, so cards land in the
        /// order they are set.
        /// </summary>
        private Dictionary<Device, PlayerData> _pitcherOfDayCollection;

        /// <summary>
        /// Player the computer side should end on; cleared once AutoSelectFrame has released it.
        /// </summary>
        private PlayerSubstitutionData _autoSelectPlayer;
        /// <summary>
        /// Row the computer side currently has focused while AutoSelectFrame scans toward the
        /// wanted player.
        /// </summary>
        private int _selectedPlayerIndexForAI;
        /// <summary>
        /// Last player focused through a list; OnSelectInput confirms it.
        /// </summary>
        private PlayerSubstitutionData _selectedPlayerData;

        /// <summary>
        /// Panel position saved before centring so the outro can put it back.
        /// </summary>
        private Vector3 _originalLeftPanelPosition;

        /// <summary>
        /// Set by SetSubstitutionType; together with the initiator it decides centring, the select
        /// sound and which computer focus events are ignored.
        /// </summary>
        private PlayerSubtitutionType _substitutionType;
        private Device _substitutionInitiator;

        /// <summary>
        /// Gates OnGenericInput so back presses can be switched off through SetBackInput.
        /// </summary>
        private bool _backInputActive = true;

        public PlayerSubstitutionView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) :
            base(uiScreenId, prefab, destObj)
        {
        }

        /// <summary>
        /// Clears old panels and lists before the intro, whose handling attaches the input
        /// listeners and activates the focus controller.
        /// </summary>
        public override void Show()
        {
            base.Show();

            Reset();

            //open screen
            PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType.FrontPanel, PlayerSubstitutionVariables.eAnimationList.Intro);
            OnEntered();
        }

        /// <summary>
        /// Listeners come off first so no input arrives during the outro; the generic listener uses
        /// the same camera test as the intro that adds it. With the scoreboard camera the object is
        /// deactivated, so the outro path is skipped and the screen hides at once without restoring
        /// the centred panel's position.
        /// </summary>
        public override void Hide()
        {
            RemoveInputSelectListener();
            if (ManagerSingleton<CameraManager>.Instance.CurrentMode != CameraMode.Scoreboard)
            {
                RemoveInputGenericListener();
            }

            if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Scoreboard)
            {
                uiObject.SetActive(false);
            }
            
            if (this.uiObject.activeSelf)
            {
                PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType.FrontPanel, PlayerSubstitutionVariables.eAnimationList.Outro);
            }
            else
            {
                base.Hide();
                OnLeft();   
            }
        }

        /// <summary>
        /// Passes the clip straight to OnAnimationFinished, so intro and outro handling run within
        /// this call rather than after a clip plays.
        /// </summary>
        private void PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType controllerType, PlayerSubstitutionVariables.eAnimationList animationType)
        {
            int controllerId = (int)controllerType;
            int animationId = (int)animationType;

            OnAnimationFinished(animationType);
        }

        /// <summary>
        /// Also receives clips reported by the variables component through the event hooked in
        /// ResolveAssets; clips without a case here, such as Initial, do nothing.
        /// </summary>
        private void OnAnimationFinished(PlayerSubstitutionVariables.eAnimationList clip)
        {

            switch(clip)
            {
                case(PlayerSubstitutionVariables.eAnimationList.Intro):
                {
                    AddInputSelectListener(OnSelectInput);
                    if (ManagerSingleton<CameraManager>.Instance.CurrentMode != CameraMode.Scoreboard)
                    {
                        AddInputGenericListener(OnGenericInput);
                    }
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                }

                case(PlayerSubstitutionVariables.eAnimationList.Outro):
                {
                    PlayScreenAnimation(PlayerSubstitutionVariables.eAnimationControllerType.FrontPanel, PlayerSubstitutionVariables.eAnimationList.Initial);
                    base.Hide();
                    // Writes the saved position back onto the panel GetPanelIdToCenter names,
                    // using the same condition that chose the panel to centre.
                    _menuVariables.PlayerSubstitutionPanel[GetPanelIdToCenter()].Panel.transform.localPosition = _originalLeftPanelPosition;
                    OnLeft();
                    break;
                }
            }
        }

        /// <summary>
        /// Panel 1 is centred only when a non-double-pitcher substitution was started by the
        /// computer; a DoublePitcher type, or any type started by a human device, gives 0.
        /// </summary>
        private int GetPanelIdToCenter()
        {
            return ((_substitutionType != PlayerSubtitutionType.DoublePitcher) && _substitutionInitiator == Device.Ai) ? 1 : 0;
        }

        protected override void Init()
        {
            base.Init();

            // Both maps are filled by the Set methods and emptied by Reset.
            _substitutionCollection = new Dictionary<Device, UIScrollList<PlayerSubstitutionData>>();
            _pitcherOfDayCollection = new Dictionary<Device, PlayerData>();
        }

        protected override void Reset()
        {
            base.Reset();

            // Hides every side and both of its views; the Set methods turn on only the parts they
            // fill.
            for (int userIndex = 0; userIndex < (int)PlayingUser.Count; userIndex++)
            {
                _menuVariables.PlayerSubstitutionPanel[userIndex].Panel.SetActive(false);
                _menuVariables.PlayerSubstitutionPanel[userIndex].PitcherOfTheDayView.SetActive(false);
                _menuVariables.PlayerSubstitutionPanel[userIndex].PlayerSelectView.SetActive(false);
            }

            // Each list is detached and cleared before the map is emptied, so no old list keeps
            // calling OnScrollListEvent.
            foreach (Device device in _substitutionCollection.Keys)
            {
                ResetPlayerSelectionMenu(device);
            }

            _substitutionCollection.Clear();
            _pitcherOfDayCollection.Clear();

            if (_promptsBar != null)
            {
                _promptsBar.RemoveAllPrompts();
            }
        }
        
        /// <summary>
        /// Subscribes to the component's animation event so clips it reports reach
        /// OnAnimationFinished; Destroy removes that subscription.
        /// </summary>
        protected override void ResolveAssets()
        {
            base.ResolveAssets();
            _menuVariables = uiObject.GetComponent<PlayerSubstitutionVariables>();

            //Only default to disabled if we're using animation
            _menuVariables.AnimationController[0].enabled = false;

            //Hook up the call back

            _menuVariables.OnAnimationFinished += this.OnAnimationFinished;
        }

        /// <summary>
        /// Reset runs first, while the maps and the component still exist, since it reads them; the
        /// event is unhooked before the references are dropped.
        /// </summary>
        public override void Destroy()
        {
            Reset();

            _menuVariables.OnAnimationFinished -= this.OnAnimationFinished;
            _menuVariables = null;
            _substitutionCollection = null;
            _pitcherOfDayCollection = null;

            if (_promptsBar != null)
            {
                _promptsBar.Destroy();
            }

            base.Destroy();
        }
        
        /// <summary>
        /// Left bumper and back both act as back, only on press, only from the primary device, and
        /// only while SetBackInput has left it on.
        /// </summary>
        protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
        {
            if (input == UIFocusController.GenericInputs.LeftBumper || input == UIFocusController.GenericInputs.Back)
            {
                if (isDown && device == PrimaryDevice && _backInputActive)
                {
                    OnBackSelected();
                }
            }
        }

        /// <summary>
        /// Only the devices playing offense or defense can confirm. The last focused player, if
        /// any, is passed on as selected before the screen continues, so a confirm with nothing
        /// focused still continues.
        /// </summary>
        protected void OnSelectInput(bool isDown, Device device)
        {
            GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            if (isDown)
            {
                if (setup.GetUserDefense().Device == device || setup.GetUserOffense().Device == device)
                {
                    if (_selectedPlayerData != null)
                    {
                        OnItemSelected(_selectedPlayerData, device, false);
                    }

                    OnContinueSelected();
                }
            }
        }

        #region Public Methods

        public void SetBackInput(bool isActive)
        {
            _backInputActive = isActive;
        }
        
        public void SetScreenTitle(string title)
        {
            _menuVariables.ScreenTitle.text = title;
        }

        public void SetCurrentDateVisibility(bool isVisible)
        {
            _menuVariables.DayContainer.SetActive(isVisible);
        }
        
        public void SetCurrentDate(string date)
        {
            _menuVariables.Day.text = date;
        }
        
        /// <summary>
        /// The number of cards already set picks the panel: the first call fills panel 0, the
        /// second panel 1. A repeat call for the same device overwrites its entry without raising
        /// the count.
        /// </summary>
        public void SetPitcherOfDay(Device device, eTeam team, PlayerData data)
        {
            int panelId = _pitcherOfDayCollection.Count; //current size of collection is automaticaly corresponding with who is offense or defense decided by srvr.

            _menuVariables.PlayerSubstitutionPanel[panelId].PitcherOfTheDayView.SetActive(true);

            SetPlayerSelectionPanel(panelId, device, team);
      
            _menuVariables.PlayerSubstitutionPanel[panelId].PitcherOfTheDayRenderer.SetData(data);
            _menuVariables.PlayerSubstitutionPanel[panelId].PitcherOfTheDayRenderer.SetTeamData(team);

            _pitcherOfDayCollection[device] = data;

            // Only records the resting position that the outro may restore; the card panel itself
            // is not moved here.
            if (panelId == 0 || ((_substitutionType != PlayerSubtitutionType.DoublePitcher) && _substitutionInitiator == Device.Ai))
            {
                 _originalLeftPanelPosition = _menuVariables.PlayerSubstitutionPanel[panelId].Panel.transform.localPosition;
            }
        }

        /// <summary>
        /// The side comes from the playing user, so PlayingUser values double as panel ids. For the
        /// computer, wantedPlayer must be given, since its Id is read.
        /// </summary>
        public void SetPlayerSelectionMenu(PlayingUser playingUser, Device device, eTeam team, List<PlayerSubstitutionData> data, PlayerSubstitutionData wantedPlayer=null)
        {
            int panelId = (int)playingUser;

            if (device == Device.Ai)
            {
                _autoSelectPlayer = wantedPlayer;
                // Ends with the index of the last row whose Id matches, or 0 if none does.
                int wantedPlayerId = 0;
                for(int i = 0; i < data.Count; i++)
                {
                    if(data[i].Id == wantedPlayer.Id)
                    {
                        wantedPlayerId = i;
                    }
                }
                // The scan starts away from the wanted row so AutoSelectFrame moves to it: wanted
                // at row 0 with three players starts at row 1, wanted at row 2 starts at row 0,
                // and a single player starts on row 0.
                _selectedPlayerIndexForAI = (wantedPlayerId == 0 && data.Count > 1) ? 1 : 0;
            }

            // Drops any list this device already had, with its listener and focus, before a new
            // one replaces it.
            ResetPlayerSelectionMenu(device);

            _menuVariables.PlayerSubstitutionPanel[panelId].PlayerSelectView.SetActive(true);
            SetPlayerSelectionPanel(panelId, device, team);

            // Each side has its own row prefab.
            GameObject rendererPrefab = panelId == 0 ? _menuVariables.RendererPrefab : _menuVariables.RightRendererPrefab;
            MenuProperties props = GetMenuproperties(panelId, data.Count);
            _menuVariables.PlayerSubstitutionPanel[panelId].MenuContainer.transform.localPosition = props.StartPosition;
            UIScrollList<PlayerSubstitutionData> collection = new UIScrollList<PlayerSubstitutionData>(_menuVariables.PlayerSubstitutionPanel[panelId].MenuContainer,
                                                                                                        rendererPrefab,
                                                                                                        kMaxNumberOfVisibleItems,
                                                                                                        props.DeltaBetweenButtons);
            _substitutionCollection[device] = collection;
            collection.SetData(data);
            collection.OnScrollListEvent += this.OnScrollListEvent;
            collection.SetSelectedIndex(0);

            // Only rows whose player is Available join the focus group and keep their collider, so
            // the others can't be focused or clicked; if none is available, no focus group is set.
            List<List<GameObject>> selectionFrame = new List<List<GameObject>>();
            for (int index = 0; index < collection.Renderers.Count; index++)
            {
                if (collection.Data[index].State == PlayerSubstitutionData.ePlayerState.Available)
                { 
                    selectionFrame.Add(new List<GameObject>() { collection.Renderers[index].gameObject });
                }

                collection.Renderers[index].gameObject.collider.enabled = collection.Data[index].State == PlayerSubstitutionData.ePlayerState.Available;
            }

            if (selectionFrame.Count > 0)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(selectionFrame, device, UINavigation.eLoopType.Vertical,
                    UISound.SoundEvent.eGeneric);

                // The computer starts on the scan row chosen above; a human starts on the first
                // available row.
                if (device == Device.Ai)
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocus(collection.Renderers[_selectedPlayerIndexForAI].gameObject, device);
                }
                else
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocus(selectionFrame[0][0], device);
                }
            }

            // Panel 0, or panel 1 when the computer started a non-double-pitcher substitution, is
            // centred: x is set to 0 and the side's offset added. Any other panel reaching here is
            // hidden, so a right-hand list in a double-pitcher substitution is not shown.
            if (panelId == 0 || ((_substitutionType != PlayerSubtitutionType.DoublePitcher) && _substitutionInitiator == Device.Ai))
            {
                _originalLeftPanelPosition = _menuVariables.PlayerSubstitutionPanel[panelId].Panel.transform.localPosition;
                Vector3 position = _originalLeftPanelPosition;
                position.x = 0;
                _menuVariables.PlayerSubstitutionPanel[panelId].Panel.transform.localPosition = position + kPanelOffsetWhenCentered[panelId];
            }
            else
            {
                _menuVariables.PlayerSubstitutionPanel[panelId].Panel.SetActive(false);
            }
        }

        /// <summary>
        /// Looks for an authored layout whose ButtonsNumber equals the player count; with none, it
        /// builds one from the side's fallback constants, leaving ButtonsNumber at 0.
        /// </summary>
        private MenuProperties GetMenuproperties(int panelId, int buttonNumber)
        {
            MenuProperties[] options = _menuVariables.PlayerSubstitutionPanel[panelId].MenuProps;

            for (int optionIndex = 0; optionIndex < options.Length; ++optionIndex)
            {
                if (options[optionIndex].ButtonsNumber == buttonNumber)
                {
                    return options[optionIndex];
                }
            }

            return new MenuProperties 
                            { 
                                StartPosition = panelId == 0 ? kLeftMenuStartPos : kRightMenuStartPos, 
                                DeltaBetweenButtons = panelId == 0 ? kLeftMenuButtonDelta : kRightMenuButtonDelta 
                            };
        }

        public void SetPrompts(PlayerSubtitutionType substitutionType)
        {
        }

        /// <summary>
        /// Layout 0 shows for double-pitcher substitutions and layout 1 for other types started by
        /// a human, so for other types started by the computer neither shows. The stored type and
        /// initiator must be set before the panel methods run for them to take effect.
        /// </summary>
        public void SetSubstitutionType(PlayerSubtitutionType substitutionType, Device user)
        {
            _menuVariables.MobileInputLayout[0].SetActive(substitutionType == PlayerSubtitutionType.DoublePitcher);
            _menuVariables.MobileInputLayout[1].SetActive(substitutionType != PlayerSubtitutionType.DoublePitcher && user != Device.Ai);
                
            _substitutionType = substitutionType;
            _substitutionInitiator = user;
        }

        /// <summary>
        /// Fills the header of a side: the computer gets the localized CPU name, a human the
        /// profile name of the session user for that device, and the logo sprite name joins the
        /// prefix, the team abbreviation and the small-logo suffix.
        /// </summary>
        private void SetPlayerSelectionPanel(int panelId, Device device, eTeam team)
        {
            _menuVariables.PlayerSubstitutionPanel[panelId].Panel.SetActive(true);

            string userName = device == Device.Ai ? UILocalization.kCPUName : ManagerSingleton<GlobalData>.Instance.Session.FindUser(device).Profile.Name;
            _menuVariables.PlayerSubstitutionPanel[panelId].PlayerName.text = userName;
            _menuVariables.PlayerSubstitutionPanel[panelId].TeamLogo.spriteName = UIConfig.TeamLogoPrefixPath + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Abbreviation + UIConfig.TeamSmallLogoSuffixPath;
            _menuVariables.PlayerSubstitutionPanel[panelId].TeamColor.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team).Color;
        }

        /// <summary>
        /// Clears the device's focus and its focus group so it can no longer move through a list.
        /// </summary>
        public void DisableMenuNavigation(Device device)
        {
            UIScreenViewMgr.Instance.FocusController.SetFocus(null, device);
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(device);
        }
        
        /// <summary>
        /// The device must already have a list. Goes through OnScrollListEvent like a user choice,
        /// so the same selection event and sound follow.
        /// </summary>
        public void SetPlayerSelection(Device device, int playerId)
        {
            UIScrollList<PlayerSubstitutionData> playerCollection = _substitutionCollection[device];
            playerCollection.SetSelectedIndex(playerId);
            OnScrollListEvent(eScrollListEvents.ItemSelected, device, playerId);
        }

        /// <summary>
        /// For each handled event obj carries the row index in the device's list.
        /// </summary>
        protected void OnScrollListEvent(eScrollListEvents scrollListEvent, Device device, object obj)
        {
            switch (scrollListEvent)
            {
                case eScrollListEvents.ItemSelected:
                {
                    PlayerSubstitutionData data = _substitutionCollection[device].Data[(int)obj];

                    UIPlayerSubstitutionRenderer renderer = _substitutionCollection[device].Renderers[(int)obj] as UIPlayerSubstitutionRenderer;
                    renderer.Selected = true;

                    ItemSelectionData itemData = new ItemSelectionData(device, data);
                    DispatchEvent(UIEventID.eItemSelection, itemData);

                    // In a double-pitcher substitution only the main user's choice plays the
                    // select sound; in other types every choice does.
                    if (_substitutionType != PlayerSubtitutionType.DoublePitcher || device == ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device)
                    {
                        PlaySoundEvent(UISound.SoundType.eSelect);
                    }
                }

                break;

                case eScrollListEvents.ItemFocused:
                {
                    // Computer focus moves are ignored unless the computer started the
                    // substitution, so they can't overwrite the remembered player or highlight
                    // rows.
                    if(device == Device.Ai && _substitutionInitiator != Device.Ai)
                    {
                        return;
                    }

                    PlayerSubstitutionData data = _substitutionCollection[device].Data[(int)obj];

                    // Remembered for OnSelectInput to confirm.
                    _selectedPlayerData = data;

                    UIPlayerSubstitutionRenderer renderer = _substitutionCollection[device].Renderers[(int)obj] as UIPlayerSubstitutionRenderer;
                    renderer.Selected = true;
                }

                break;

                case eScrollListEvents.ItemUnfocused:
                {
                    // Same guard as for focus, so a computer row's highlight is only cleared when
                    // its focus was tracked.
                    if(device == Device.Ai && _substitutionInitiator != Device.Ai)
                    {
                        return;
                    }
                    UIPlayerSubstitutionRenderer renderer = _substitutionCollection[device].Renderers[(int)obj] as UIPlayerSubstitutionRenderer;
                    renderer.Selected = false;
                }

                break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Each call moves the computer one step: if the focused row holds the wanted player, a
        /// release is simulated on it and the target cleared so later calls do nothing; otherwise
        /// the index advances, wrapping to 0 past the last row, and focus moves there. With three
        /// rows and wanted row 0 the scan starts at 1, calls move it to 2 then 0, and the third
        /// call releases row 0.
        /// </summary>
        public void AutoSelectFrame()
        {
            if (_substitutionCollection.ContainsKey(Device.Ai))
            {
                if (_autoSelectPlayer != null && _substitutionCollection[Device.Ai].Data != null)
                {
                    if (_substitutionCollection[Device.Ai].Data[_selectedPlayerIndexForAI].Id == _autoSelectPlayer.Id)
                    {
                        UIEventDeviceListener.Get(_substitutionCollection[Device.Ai].Renderers[_selectedPlayerIndexForAI].gameObject).onItemReleased(_substitutionCollection[Device.Ai].Renderers[_selectedPlayerIndexForAI].gameObject, Device.Ai);
                        _autoSelectPlayer = null;
                    }
                    else
                    {
                        _selectedPlayerIndexForAI++;
                        if (_selectedPlayerIndexForAI == _substitutionCollection[Device.Ai].Renderers.Count)
                        {
                            _selectedPlayerIndexForAI = 0;
                        }
                        UIScreenViewMgr.Instance.FocusController.SetFocus(_substitutionCollection[Device.Ai].Renderers[_selectedPlayerIndexForAI].gameObject, Device.Ai);
                    }
                }
            }
        }
        #endregion
        
        #region private Methods

        /// <summary>
        /// The map entry is kept; it is replaced by the next menu for the device or removed by
        /// Reset.
        /// </summary>
        private void ResetPlayerSelectionMenu(Device device)
        {
            UIScrollList<PlayerSubstitutionData> collection;
            if (_substitutionCollection.TryGetValue(device, out collection))
            {
                DisableMenuNavigation(device);
                collection.OnScrollListEvent -= this.OnScrollListEvent;
                collection.Reset();
                collection = null;
            }
        }
        #endregion
    }
}
