/*
 * Drives the second team-selection screen: it shows the player's and opponent's team panels,
 * builds a row of uniform buttons for the player's team, and shows game-length or season-length
 * controls depending on the game mode. ResolveAssets caches the screen's variables and panels and
 * hooks the animation callback, and Setup must then run to fill the panels and rebuild the uniform
 * buttons. Show and Hide only start the intro and outro animations, and OnAnimationFinished does
 * the rest: input listeners and focus are enabled after the intro, and the screen is actually
 * hidden after the outro. Focusing a uniform button selects it unless it is locked, and
 * GetSelectedUniform returns the last accepted choice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class MobileTeamSelectionPart2View : UIScreenView
    {
        /// <summary>
        /// Hex colour placed inside the label's [rrggbb]...[-] markup so the innings count in
        /// SetGameLength is drawn in that colour.
        /// </summary>
        private const string kInningColor = "ffd61d";

        /// <summary>
        /// Horizontal gap added once per button index between uniform buttons in Setup.
        /// </summary>
        private const float kPaddingBetweenUniform = 20f;

        /// <summary>
        /// Base local position of the uniform row; Setup adds a per-button horizontal shift to it.
        /// </summary>
        private Vector3 kUniformButtonOffset = new Vector3( -130f, 111f, 0f );
        /// <summary>
        /// Applied to each uniform button, and its x value also scales the collider width when
        /// Setup spaces the buttons.
        /// </summary>
        private Vector3 kUniformButtonScale = new Vector3( 0.81f, 0.81f, 1f );
        private float kLowAlpha = 0.5f;
        private float kHighAlpha = 1f;

        private MobileTeamSelectionPart2Variables _menuVariables;

        private TeamUniformPanels _panels;

        /// <summary>
        /// Focus grid handed to the focus controller as a list of rows; every uniform button goes
        /// into the single row 0.
        /// </summary>
        private List<List<GameObject>> _uniformNav;
        /// <summary>
        /// Both maps are keyed by the instantiated uniform buttons; Setup destroys these keys on a
        /// rebuild and Destroy unsubscribes from them.
        /// </summary>
        private Dictionary<GameObject, UniformSelectionData> _uniformMap;
        private Dictionary<GameObject, UIUniformRenderer> _rendererMap;

        private GameFlowContextMgr.ContextUid _screenState;

        /// <summary>
        /// Value returned by GetSelectedUniform: set to the Orange uniform for all-star teams,
        /// otherwise only by OnUniformChanged.
        /// </summary>
        private UniformSelectionData _selectedUniform;
        private MobileLockedInfoPopupMenu _lockedInfoMenuInstance;

        /// <summary>
        /// Button of the last accepted uniform; focus is sent back here when a locked uniform is
        /// focused.
        /// </summary>
        private GameObject _selectedUniformGameObject;
        /// <summary>
        /// Raised after a locked uniform is refused so that the next accepted change plays no
        /// select sound.
        /// </summary>
        private bool _skipNextSelectSound = false;

        public MobileTeamSelectionPart2View(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }

        public MobileTeamSelectionPart2Variables MenuVariables
        {
            get { return _menuVariables; }
        }

        /// <summary>
        /// The front-panel intro ends by enabling input and focus through OnAnimationFinished,
        /// while the left and right intros continue into their idle loops.
        /// </summary>
        public override void Show()
        {
            base.Show();

            SetCommonBackgroundVisibility(true, "UIBackgroundLayer");

            PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.FrontPanel,
                MobileTeamSelectionPart2Variables.eAnimationList.Intro);

            PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.LeftPanel,
                MobileTeamSelectionPart2Variables.eAnimationList.LeftPanelIntro);

            PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.RightPanel,
                MobileTeamSelectionPart2Variables.eAnimationList.RightPanelIntro);

            OnEntered();
        }

        /// <summary>
        /// Input and focus are torn down at once, but base.Hide and OnLeft only run when the outro
        /// finishes, or right away if no front-panel animator is present.
        /// </summary>
        public override void Hide()
        {
            RemoveInputGenericListener();
            RemoveInputBackListener();
            RemoveInputSelectListener();

            UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true);
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);
            UIScreenViewMgr.Instance.FocusController.Deactivate();

            PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.FrontPanel,
                MobileTeamSelectionPart2Variables.eAnimationList.Outro);
        }

        /// <summary>
        /// Plays the clip whose index is the animationType value on the controller whose index is
        /// the controllerType value. If that controller slot is missing or null,
        /// OnAnimationFinished is called directly, so the follow-up steps still run, synchronously.
        /// </summary>
        private void PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType controllerType,
            MobileTeamSelectionPart2Variables.eAnimationList animationType)
        {
            int animationControllerTypeAsIndex = (int) controllerType;
            int animationTypeAsIndex = (int) animationType;

            if (_menuVariables.AnimationController != null
                && _menuVariables.AnimationController.Length > animationControllerTypeAsIndex
                && _menuVariables.AnimationController[animationControllerTypeAsIndex] != null)
            {
                PlayAnimation(_menuVariables.AnimationController[animationControllerTypeAsIndex], animationTypeAsIndex);
            }
            else
            {
                OnAnimationFinished(animationType);
            }
        }

        /// <summary>
        /// Chains animation states: each panel intro or ready-intro continues into its idle loop,
        /// and each ready-outro first clears that panel's ready flag. Clips not listed here, such
        /// as the idle loops, have no follow-up.
        /// </summary>
        private void OnAnimationFinished(MobileTeamSelectionPart2Variables.eAnimationList clip)
        {
            switch (clip)
            {
                case MobileTeamSelectionPart2Variables.eAnimationList.Intro:
                    AddInputGenericListener(OnGenericInput);
                    AddInputBackListener(OnBackInput);
                    AddInputSelectListener(OnSelectInput);

                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                case MobileTeamSelectionPart2Variables.eAnimationList.Outro:
                    // Returns the front panel to its Initial clip before the screen is really
                    // hidden.
                    PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.FrontPanel,
                        MobileTeamSelectionPart2Variables.eAnimationList.Initial);

                    base.Hide();
                    OnLeft();
                    break;
                case MobileTeamSelectionPart2Variables.eAnimationList.LeftPanelReadyOutro:
                    _panels.TeamPanel[0].SetReadyFlag(false);

                    PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.LeftPanel,
                        MobileTeamSelectionPart2Variables.eAnimationList.LeftPanelIdle);
                    break;
                case MobileTeamSelectionPart2Variables.eAnimationList.LeftPanelIntro:
                case MobileTeamSelectionPart2Variables.eAnimationList.LeftPanelReadyIntro:
                    PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.LeftPanel,
                        MobileTeamSelectionPart2Variables.eAnimationList.LeftPanelIdle);
                    break;
                case MobileTeamSelectionPart2Variables.eAnimationList.RightPanelReadyOutro:
                    _panels.TeamPanel[1].SetReadyFlag(false);

                    PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.RightPanel,
                        MobileTeamSelectionPart2Variables.eAnimationList.RightPanelIdle);
                    break;
                case MobileTeamSelectionPart2Variables.eAnimationList.RightPanelIntro:
                case MobileTeamSelectionPart2Variables.eAnimationList.RightPanelReadyIntro:
                    PlayScreenAnimation(MobileTeamSelectionPart2Variables.eAnimationControllerType.RightPanel,
                        MobileTeamSelectionPart2Variables.eAnimationList.RightPanelIdle);
                    break;
            }
        }

        protected override void Init()
        {
            base.Init();

            Reset();
        }

        /// <summary>
        /// Needs ResolveAssets to have run, since it uses _menuVariables and _panels. Player 2 is
        /// always named with the AI device, so its name takes the CPU colour.
        /// </summary>
        public void Setup(string screenTitle, GameFlowContextMgr.ContextUid screenState,
            TeamData playerTeam, string player1Name, TeamData aiTeam, string player2Name, TeamSide playerTeamSide)
        {
            _menuVariables.title.text = screenTitle;

            SetPlayerName(PlayingUser.Player1, player1Name, PrimaryDevice);
            SetPlayerName(PlayingUser.Player2, player2Name, Device.Ai);
            
            _uniformNav = new List<List<GameObject>>();
            _uniformNav.Add(new List<GameObject>());

            // Destroys the buttons from a previous Setup before the maps are replaced, so repeated
            // calls do not stack extra rows.
            if (_rendererMap != null)
            {
                foreach (KeyValuePair<GameObject, UIUniformRenderer> kvp in _rendererMap)
                {
                    UnityEngine.Object.Destroy(kvp.Key);
                }
            }

            _uniformMap = new Dictionary<GameObject, UniformSelectionData>();
            _rendererMap = new Dictionary<GameObject, UIUniformRenderer>();

            GameObject focusObj = null;

            // All-star teams get no uniform buttons and always use the Orange uniform;
            // SetScreenState also keeps the uniform section hidden for them in every handled mode.
            if (playerTeam.IsAllStar)
            {
                _selectedUniform = playerTeam.UniformsData[ (int) UniformTexturesBank.eUniformId.Orange ];
            }
            else
            {
                int j = 0;

                for (int i = 0; i < playerTeam.UniformsData.Count; i++)
                {
                    // Entry 0 is skipped for the away side and entry 1 for the home side, so
                    // buttons are built only for the uniform of the player's side plus every entry
                    // from index 2 on.
                    if ((i == 0 && playerTeamSide == TeamSide.Away) || (i == 1 && playerTeamSide == TeamSide.Home))
                    {
                        continue;
                    }

                    UIUniformRenderer uniformRenderer = (UIUniformRenderer) UnityEngine.Object.Instantiate(_menuVariables.UniformPrefab);
                    GameObject uniformObj = uniformRenderer.gameObject;

                    uniformObj.transform.parent = _menuVariables.UniformSection.transform;
                    uniformObj.transform.localScale = kUniformButtonScale;
                    uniformObj.transform.localRotation = Quaternion.identity;
                    // j counts the buttons built so far, and x is (j - 1) * collider width * 0.81
                    // + 20 * j on top of the -130 offset; with a collider width of 200, buttons 0,
                    // 1 and 2 land at x -292, -110 and 72.
                    uniformObj.transform.localPosition = kUniformButtonOffset + new Vector3
                    (
                        (j - 1) * ((BoxCollider) uniformObj.collider).size.x * kUniformButtonScale.x + kPaddingBetweenUniform * j,
                        0f,
                        0f
                    );
                    // The first built button gets the initial focus; for all-star teams focusObj
                    // stays null.
                    if ( focusObj == null ) focusObj = uniformObj;
                    j++;

                    uniformRenderer.SetData(playerTeam.UniformsData[i]);

                    _uniformNav[0].Add(uniformObj);
                    _uniformMap.Add(uniformObj, playerTeam.UniformsData[i]);
                    _rendererMap.Add(uniformObj, uniformRenderer);

                    uniformRenderer.GetComponentInChildren<MeshRenderer>(true).gameObject.layer =
                        LayerMask.NameToLayer("UI");

                    SetInFocusAndActivate setInFocus = uniformRenderer.gameObject.AddComponent<SetInFocusAndActivate>();
                    setInFocus.InputsToFake = new UIFocusController.GenericInputs[0];
                    uniformRenderer.gameObject.GetComponent<UIButtonScale>().enabled = false;

                    // Focusing any button runs OnUniformChanged, which is how a uniform is chosen
                    // on this screen; Destroy removes this handler.
                    UIEventDeviceListener.Get(uniformObj).onItemFocused += OnUniformChanged;
                }
            }

            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_uniformNav, PrimaryDevice);
            UIScreenViewMgr.Instance.FocusController.SetFocus(focusObj, PrimaryDevice, true);

            // Panel 0 is the player's; the other panels are shown only in exhibition mode.
            // Team-side visibility is set twice, and the second, exhibition-only call wins.
            // Opponent panels take the opposite side and get no description when aiTeam is null.
            for (int i = 0; i < _panels.TeamPanel.Length; i++)
            {
                TeamPanel panel = _panels.TeamPanel[i];
                panel.SetPanelVisibility(i == 0 || screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext);
                panel.ResetDescription();
                panel.SetTeamSideVisibility(true);
                panel.SetReadyFlag(false);
                panel.SetPlayerNameVisibility(false);
                panel.SetTeamSideVisibility(screenState == GameFlowContextMgr.ContextUid.eExhibitionModeContext);
                panel.SetTeamSide(i == 0 ? playerTeamSide : playerTeamSide.OtherSide());

                if (i == 0)
                {
                    panel.SetDescription(playerTeam);
                }
                else if (aiTeam != null)
                {
                    panel.SetDescription(aiTeam);
                }

                panel.SetPanelState(TeamSelectionView.PlayerState.eTeamNav);
            }

            SetScreenState(screenState, playerTeam.IsAllStar);
        }

        /// <summary>
        /// Stores the mode and sets the controls for it: exhibition shows the game-length panel and
        /// shows uniforms only for non-all-star teams; post-season hides both; season shows the
        /// season-length label. Post-season and season also put a mode logo on panel 1, and any
        /// other state leaves the controls unchanged.
        /// </summary>
        private void SetScreenState(GameFlowContextMgr.ContextUid state, bool isUsingAllStarTeam)
        {
            _screenState = state;
            switch(state)
            {
                case GameFlowContextMgr.ContextUid.eExhibitionModeContext:
                    _menuVariables.UniformSection.SetActive(!isUsingAllStarTeam);

                    _menuVariables.GameLengthPanel.SetActive(true);
                    _menuVariables.GameLengthLabel.text = UILocalization.kGameLength;
                    break;
                case GameFlowContextMgr.ContextUid.eStandAlonePostSeasonModeContext:
                    _menuVariables.UniformSection.SetActive(false);

                    _menuVariables.GameLengthPanel.SetActive(false);

                    GameObject postSeason3DLogo = _menuVariables.PostSeason3dLogo;
                    _panels.TeamPanel[1].Set3DLogo(postSeason3DLogo);
                    break;
                case GameFlowContextMgr.ContextUid.eSeasonModeContext:
                    _menuVariables.GameLengthLabel.text = UILocalization.kSeasonLength;
                    _menuVariables.UniformSection.SetActive(false);
                    _menuVariables.GameLengthPanel.SetActive(true);

                    GameObject openingDay3DLogo = _menuVariables.OpeningDay3dLogo;

                    _panels.TeamPanel[1].Set3DLogo(openingDay3DLogo);

                    break;
            }
        }

        /// <summary>
        /// Must run before Setup: it caches the variables component, creates the team panels and
        /// the locked-uniform popup under their named containers, and subscribes
        /// OnAnimationFinished, which Destroy later unsubscribes.
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<MobileTeamSelectionPart2Variables>();

            Transform panel3D = uiObject.transform.FindChild("TeamSelection3DPanel");
            _panels = Utilities.CreateAndAttachToObject<TeamUniformPanels>(_menuVariables.TeamUniformPanelsPrefab, panel3D);

            Transform frontPanel = uiObject.transform.FindChild("TeamSelectionFrontPanel");
            _lockedInfoMenuInstance = Utilities.CreateAndAttachToObject<MobileLockedInfoPopupMenu>(_menuVariables.MobileLockedInfoPopup, frontPanel);

            Transform leftPanel3D = _panels.transform.FindChild("ContainerLeft");
            // Slots 1 and 2 of AnimationController are filled at runtime with the Animators of the
            // left and right 3D containers; slot 0 keeps whatever the variables component holds.
            _menuVariables.AnimationController[1] = leftPanel3D.GetComponent<Animator>();
            Transform rightPanel3D = _panels.transform.FindChild("ContainerRight");
            _menuVariables.AnimationController[2] = rightPanel3D.GetComponent<Animator>();

            _menuVariables.OnAnimationFinished += OnAnimationFinished;
        }
        
        /// <summary>
        /// Acts only on button release, and is ignored while the locked-uniform popup is open.
        /// </summary>
        private void OnBackInput(bool isDown, Device device)
        {
            if (!isDown && !_lockedInfoMenuInstance.IsOpen)
            {
                OnBackSelected();
            }
        }

        /// <summary>
        /// On release, continues when the popup is closed; otherwise the release only closes the
        /// popup, so a second press is needed to continue.
        /// </summary>
        private void OnSelectInput(bool isDown, Device device)
        {
            if (!isDown && !_lockedInfoMenuInstance.IsOpen)
            {
                OnContinueSelected();
            }
            else if (!isDown)
            {
                _lockedInfoMenuInstance.Close();
            }
        }

        /// <summary>
        /// Bumper releases only dispatch decrease or increase events and change nothing in this
        /// view; they are ignored while the popup is open.
        /// </summary>
        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
        {
            if ( !isDown && !_lockedInfoMenuInstance.IsOpen )
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.LeftBumper:
                        DispatchEvent(UIEventID.eGameLengthDecreased, this);
                        break;

                    case UIFocusController.GenericInputs.RightBumper:
                        DispatchEvent(UIEventID.eGameLengthIncreased, this);
                        break;
                }
            }
        }

        /// <summary>
        /// A locked uniform is refused: an error sound plays, focus goes back to the last accepted
        /// button, and the popup shows the text stored under the lockable-uniform prefix plus the
        /// uniform's name. An unlocked one becomes the only renderer marked selected.
        /// </summary>
        private void OnUniformChanged(GameObject source, Device device)
        {
            if ( _uniformMap[ source ].IsLocked )
            {
                UISound.Play( UISound.SoundType.eError, UISound.SoundEvent.eGeneric );
                // Raised before the refocus below so that the next accepted change skips its
                // select sound after this error sound.
                _skipNextSelectSound = true;
                UIScreenViewMgr.Instance.FocusController.SetFocus( _selectedUniformGameObject, PrimaryDevice, true );
                _lockedInfoMenuInstance.Open( Localization.instance.Get( UIConfig.kLockableUniformPrefix +
                    _uniformMap[ source ].Uniform.ToString() ) );
            }
            else
            {
                foreach (KeyValuePair<GameObject, UIUniformRenderer> kvp in _rendererMap)
                {
                    kvp.Value.Selected = false;
                }

                _selectedUniformGameObject = source;
                _selectedUniform = _uniformMap[source];
                _rendererMap[source].Selected = true;

                if ( !_skipNextSelectSound )
                {
                    UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric );
                }

                _skipNextSelectSound = false;
            }

        }

        /// <summary>
        /// Unhooks the focus and animation handlers before dropping the references; the view cannot
        /// be used afterwards because _menuVariables is null.
        /// </summary>
        public override void Destroy()
        {
            if (_uniformMap != null)
            {
                foreach (KeyValuePair<GameObject, UniformSelectionData> kvp in _uniformMap)
                {
                    UIEventDeviceListener.Get(kvp.Key).onItemFocused -= OnUniformChanged;
                }
            }


            _menuVariables.OnAnimationFinished -= OnAnimationFinished;

            _menuVariables = null;

            for (int i = 0; i < _panels.TeamPanel.Length; i++)
            {
                _panels.TeamPanel[i].ResetTeamDescription();
                _panels.TeamPanel[i] = null;
            }

            base.Destroy();
        }

        public void SetPlayerName(PlayingUser playingUser, string playerName, Device device)
        {
            // AI and invalid devices get the CPU colour and any other device the player 1 colour;
            // the PlayingUser value is used as the team panel index.
            Color color = (device == Device.Ai || device == Device.Invalid ? _menuVariables.CpuColor : _menuVariables.P1Color);
            _panels.TeamPanel[(int) playingUser].SetPlayerName(playerName, color);
        }

        public void SetTeamSide(PlayingUser playingUser, TeamSide side)
        {
            _panels.TeamPanel[(int)playingUser].SetTeamSide(side);
        }

        /// <summary>
        /// Lights the dot at pageIndex and dims the rest, so a pageIndex outside the dot range
        /// leaves every dot dimmed. With 9 innings the label reads [ffd61d]9[-] followed by the
        /// localized innings word.
        /// </summary>
        public void SetGameLength(int inningsNumber, int pageIndex)
        {
            for (int i = 0; i < _menuVariables.PageDots.Length; i++)
            {
                _menuVariables.PageDots[i].spriteName =
                    (i == pageIndex ? _menuVariables.DotActiveSpriteName : _menuVariables.DotInactiveSpriteName);
            }

            _menuVariables.GameLength.text = "[" + kInningColor + "]" + inningsNumber + "[-] " + UILocalization.kInnings;
        }

        /// <summary>
        /// Same dot handling as SetGameLength; the games count is formatted into the localized
        /// games string and written to the same label.
        /// </summary>
        public void SetSeasonLength(int gamesNumber, int pageIndex)
        {
            for (int i = 0; i < _menuVariables.PageDots.Length; i++)
            {
                _menuVariables.PageDots[i].spriteName =
                    (i == pageIndex ? _menuVariables.DotActiveSpriteName : _menuVariables.DotInactiveSpriteName);
            }

            _menuVariables.GameLength.text = string.Format(UILocalization.kGames, gamesNumber);
        }

        /// <summary>
        /// Returns the last uniform accepted by OnUniformChanged, or the Orange one for all-star
        /// teams; Setup does not clear it.
        /// </summary>
        public UniformSelectionData GetSelectedUniform()
        {
            return _selectedUniform;
        }
    }
}
