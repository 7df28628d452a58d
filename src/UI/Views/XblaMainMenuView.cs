/*
 * Drives the main menu screen. ResolveAssets wires up the variables component, adds a prompt bar
 * and finds the 3D stadium scene by tag. SetMainMenuDB then lays out, locks and labels the buttons
 * and builds the navigation list that FocusMainMenu hands to the focus controller. Show switches
 * the logo to the UI3D camera if needed and plays the Intro animation, whose completion activates
 * focus. Hide removes input and focus and plays the Outro, and the base Hide and OnLeft run only
 * when the Outro reports completion through the variables component's event.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    /// <summary>
    /// The view for the Main Menu.
    /// </summary>
    public class XblaMainMenuView : UIScreenView
    {
        /// <summary>
        /// Spacing unit used when compacting buttons. Because it is an int, half of it is 15 by
        /// integer division.
        /// </summary>
        private const int _kButtonHeight = 30;

        /// <summary>
        /// Alpha given to the mesh and labels of locked buttons; unlocked ones get kFullAlpha.
        /// </summary>
        protected const float kLockedAlpha = 0.3f;
        protected const float kFullAlpha = 1.0f;  
        // The UITag for the main menu.
        private const string _kUITag = "UIIndependantMenu";


        #region Protected Vars
        // The Vars.
        protected XblaMainMenuVariables _menuVariables = null;
        /// <summary>
        /// Found in ResolveAssets through the MainMenusStadium tag. Show and the Outro handler
        /// drive the logo camera through it.
        /// </summary>
        private MainMenu3dSceneVariables _stadium3dScene = null;
        // Dictionary to look up the ButtonData from the GameObject.
        protected Dictionary<GameObject, CommonButtonData> _mainMenuInfos = null;
        // The set of possible navigations located within the menu.
        protected List<List<GameObject>> _mainMenuNav = null;
        // Preform prompts
        protected UIButtonPrompts _promptsBar = null;
        // Some effects require the camera to transition back to its original state.
        private bool _resetLogoCameraRequested;
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public XblaMainMenuView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }
        #endregion
        #region Public Functions

        public override void Show()
        {
            base.Show();
            SetCommonBackgroundVisibility(true, "UIBackgroundLayer");

            // Switches the logo camera only when it is not already in UI3D mode, so repeated Show
            // calls do not apply it again.
            if (_stadium3dScene.CurrentCameraMode != MainMenu3dSceneVariables.eCameraMode.UI3D)
            {
                _stadium3dScene.ApplyUI3DCameraToRBILogo();
            }

            // Focus is not activated here. It waits for the Intro animation to finish (see
            // OnAnimationFinished).
            PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType.XblaMainMenu3DPanel, XblaMainMenuVariables.eAnimationList.Intro);

            AddInputGenericListener(OnGenericInput);
            OnEntered();
        }

        /// <summary>
        /// Does not call base.Hide or OnLeft. Those run only when the Outro animation reports
        /// completion, so the screen stays shown while it animates out.
        /// </summary>
        public override void Hide()
        {
            RemoveInputGenericListener();

            UIScreenViewMgr.Instance.FocusController.Deactivate();
            // Clears the current focus and the device mappings so no earlier selection carries
            // over. The focus group is reset only for Device.UnityInputDevice1.
            UIScreenViewMgr.Instance.FocusController.SetFocus(null, true);
            UIScreenViewMgr.Instance.FocusController.ResetDevicesMapping();
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(Device.UnityInputDevice1);

            PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType.XblaMainMenu3DPanel, XblaMainMenuVariables.eAnimationList.Outro);

        }

        #endregion

        #region Protected Functions

        // Helper
        private void PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType controllerType, XblaMainMenuVariables.eAnimationList animationType)
        {
            // Enum values double as indices. The controller type picks the Animator slot in the
            // array, and the animation value is passed to PlayAnimation; for example,
            // XblaMainMenu3DPanel is slot 0 and Outro is 1.
            int iCType = (int)controllerType;
            int iAType = (int)animationType;

            // Does nothing if the array is missing, too short, or the slot is null.
            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > iCType)
            {
                if (_menuVariables.AnimationController[iCType] != null)
                {
                    PlayAnimation(_menuVariables.AnimationController[iCType], iAType);
                }
            }
        }
        // The completion of one of our animations.
        private void OnAnimationFinished(XblaMainMenuVariables.eAnimationList clip)
        {
            // When Intro completes, input focus is enabled. When Outro completes, the default logo
            // camera may be restored, the panel is set back to its Initial animation, and the hide
            // that Hide started is finished.
            switch (clip)
            {
                case XblaMainMenuVariables.eAnimationList.Intro:
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    break;
                case XblaMainMenuVariables.eAnimationList.Outro:
                    if (_resetLogoCameraRequested)
                    {
                        _stadium3dScene.ApplyDefaultCameraToRBILogo();
                    }
                    // Initial is played before base.Hide, while the panel is still shown,
                    // returning it to its starting pose.
                    PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType.XblaMainMenu3DPanel, XblaMainMenuVariables.eAnimationList.Initial);
                    base.Hide();
                    OnLeft();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Reset our variables
        /// </summary>
        protected override void Reset()
        {
            base.Reset();
            
            // Unsubscribes OnMainMenuSelect from every button that SetMainMenuDB registered. The
            // null check covers a Reset that runs before any menu data was set.
            if (_mainMenuInfos != null)
            {
                // Disconnect the callbacks.
                foreach (GameObject button in _mainMenuInfos.Keys)
                {
                    UIEventDeviceListener.Get(button).onItemPressed -= OnMainMenuSelect;
                }
                _mainMenuInfos = null;
            }

            _mainMenuNav = null;
        }

        /// <summary>
        /// Set our member variables
        /// </summary>
        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<XblaMainMenuVariables>();
            // Subscribed here once for each ResolveAssets call; Destroy removes the handler.
            _menuVariables.OnAnimationFinished += OnAnimationFinished;
            // Requires a child named XblaMainMenuFrontPanel. The prompt prefab is instantiated
            // under it and fetched back as the first UIButtonPrompts in the hierarchy.
            var promptBarHolder = uiObject.transform.FindChild("XblaMainMenuFrontPanel");
            NGUITools.AddChild(promptBarHolder.gameObject, _menuVariables.PromptsPrefab);
            _promptsBar = uiObject.GetComponentInChildren<UIButtonPrompts>();
            _promptsBar.Add(UIButtonPrompts.PromptType.eA_Button, UILocalization.kPromptSelect, UIButtonPrompts.PromptSide.eRight);
            // Requires a GameObject tagged MainMenusStadium that carries MainMenu3dSceneVariables.
            // Show then uses the result without a null check.
            GameObject stadium3dGO = (GameObject)GameObject.FindGameObjectWithTag("MainMenusStadium");
            _stadium3dScene = stadium3dGO.GetComponent<MainMenu3dSceneVariables>();
        }

        // The Callback for a user pressing one of the buttons on the menu.
        protected void OnMainMenuSelect(GameObject source, Device device)
        {
            // Presses from other devices are ignored. The source must be a key added by
            // SetMainMenuDB, and the entry's locked flag is passed on to OnItemSelected.
            if (device == PrimaryDevice)
            {
                OnItemSelected(_mainMenuInfos[source], device, _mainMenuInfos[source].IsLocked);
            }
        }

        /// <summary>
        /// Registered in Show and removed in Hide, but it handles no input.
        /// </summary>
        protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
        }

        /// <summary>
        /// Reset our variables
        /// </summary>
        public override void Destroy()
        {
            // disconnect the input callbacks
            Reset();

            // Reset runs first, so the button listeners are removed while _mainMenuInfos still
            // exists. Then the animation handler is unhooked before the variables reference is
            // dropped.
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;

            // All prompts are removed before the bar itself is destroyed.
            if (_promptsBar != null)
            {
                _promptsBar.RemoveAllPrompts();
                _promptsBar.Destroy();
            }
            base.Destroy();
        }


        #endregion

        #region Public Functions

        /// <summary>
        /// Some animations require resetting the camera
        /// once back in view.
        /// </summary>
        public void RequestLogoCameraReset()
        {
            // Read in the Outro branch of OnAnimationFinished. This class never sets it back to
            // false, so every later Outro also resets the camera.
            _resetLogoCameraRequested = true;
        }
        /// <summary>
        /// Set the main menu data
        /// </summary>
        /// <param name="mainMenuData">The DB to set.  Each entry should be unique.</param>
        public void SetMainMenuDB(List<CommonButtonData> mainMenuData)
        {
            // With fewer entries than buttons, the extra buttons are hidden and every button
            // shifts down by half a button height per missing entry. For example, with 5 buttons
            // and 3 entries, buttons 3 and 4 are deactivated, countDiff is 2, and each y drops by
            // (30 / 2) * 2 = 30.
            if (_menuVariables.Buttons.Length > mainMenuData.Count)
            {
                for (int i = mainMenuData.Count; i < _menuVariables.Buttons.Length; i++)
                {
                    _menuVariables.Buttons[i].SetActive(false);
                }

                int countDiff = _menuVariables.Buttons.Length - mainMenuData.Count;
                for (int i = 0; i < _menuVariables.Buttons.Length; i++)
                {
                    _menuVariables.Buttons[i].transform.localPosition = new Vector3(_menuVariables.Buttons[i].transform.localPosition.x, _menuVariables.Buttons[i].transform.localPosition.y - (_kButtonHeight / 2) * countDiff, _menuVariables.Buttons[i].transform.localPosition.z);
                }
            }

            // Fixed nudges for 3 or 4 entries are added on top of the shift above; other counts
            // keep only that shift. With 3 entries, button 0 rises 26, button 1 rises 3, and
            // button 2 drops 18.
            if (mainMenuData.Count == 3)
            {
                _menuVariables.Buttons[0].transform.localPosition = new Vector3(_menuVariables.Buttons[0].transform.localPosition.x, _menuVariables.Buttons[0].transform.localPosition.y + 26f, _menuVariables.Buttons[0].transform.localPosition.z);
                _menuVariables.Buttons[1].transform.localPosition = new Vector3(_menuVariables.Buttons[1].transform.localPosition.x, _menuVariables.Buttons[1].transform.localPosition.y + 3f, _menuVariables.Buttons[1].transform.localPosition.z);
                _menuVariables.Buttons[2].transform.localPosition = new Vector3(_menuVariables.Buttons[2].transform.localPosition.x, _menuVariables.Buttons[2].transform.localPosition.y - 18f, _menuVariables.Buttons[2].transform.localPosition.z);
            }
            else if (mainMenuData.Count == 4)
            {
                _menuVariables.Buttons[0].transform.localPosition = new Vector3(_menuVariables.Buttons[0].transform.localPosition.x, _menuVariables.Buttons[0].transform.localPosition.y + 24f, _menuVariables.Buttons[0].transform.localPosition.z);
                _menuVariables.Buttons[1].transform.localPosition = new Vector3(_menuVariables.Buttons[1].transform.localPosition.x, _menuVariables.Buttons[1].transform.localPosition.y + 9f, _menuVariables.Buttons[1].transform.localPosition.z);
                _menuVariables.Buttons[2].transform.localPosition = new Vector3(_menuVariables.Buttons[2].transform.localPosition.x, _menuVariables.Buttons[2].transform.localPosition.y - 5f, _menuVariables.Buttons[2].transform.localPosition.z);
                _menuVariables.Buttons[3].transform.localPosition = new Vector3(_menuVariables.Buttons[3].transform.localPosition.x, _menuVariables.Buttons[3].transform.localPosition.y - 20f, _menuVariables.Buttons[3].transform.localPosition.z);
            }
            // Both collections are rebuilt on each call. Each navigation row holds exactly one
            // button, which gives a single vertical column in data order.
            _mainMenuNav = new List<List<GameObject>>();
            // This is just to optimize the code later.
            _mainMenuInfos = new Dictionary<GameObject, CommonButtonData>();
            // mainMenuData must not hold more entries than Buttons, because Buttons[count] is
            // indexed for each entry.
            for (int count = 0; count < mainMenuData.Count; count++)
            {
                GameObject button = _menuVariables.Buttons[count];
                MeshRenderer buttonMesh = button.GetComponentInChildren<MeshRenderer>();

                // A locked entry gets a disabled collider, so it cannot be clicked, and its mesh
                // alpha drops to kLockedAlpha. Color is a struct, so the changed alpha is written
                // back through material.color.
                Color buttonColor = buttonMesh.material.color;

                // If this specific item is locked then disable it.
                    button.collider.enabled = !mainMenuData[count].IsLocked;
                    buttonColor.a = mainMenuData[count].IsLocked ? kLockedAlpha : kFullAlpha;
                    
                buttonMesh.material.color = buttonColor;

                // Keyed by the button GameObject so that OnMainMenuSelect can map the pressed
                // object back to its data.
                _mainMenuInfos.Add(button, mainMenuData[count]);
                UIEventDeviceListener.Get(button).onItemPressed += OnMainMenuSelect;
                // Now checking if there is a label to set.
                UILabel[] buttonLabels = button.GetComponentsInChildren<UILabel>();
                // Every UILabel under the button gets the entry's text. A UIObjectAlpha component
                // is added when missing, so the label fades to match the locked state.
                if (buttonLabels != null && buttonLabels.Length > 0)
                {
                    foreach (UILabel label in buttonLabels)
                    {
                        label.text = _mainMenuInfos[button].Label;
                        var userObjAlpha = label.GetComponent<UIObjectAlpha>();
                        if (!userObjAlpha)
                            userObjAlpha = label.gameObject.AddComponent<UIObjectAlpha>();
                        userObjAlpha.Alpha = mainMenuData[count].IsLocked ? kLockedAlpha : kFullAlpha;
                    }
                }

                _mainMenuNav.Add(new List<GameObject> { button });
            }
        }

        /// <summary>
        /// Focus on a particular index in the main menu
        /// </summary>
        /// <param name="selectedIndex">The index to focus on.</param>
        public void FocusMainMenu(int selectedIndex)
        {
            // Installs the single-column navigation with vertical looping for the primary device,
            // then focuses the only button in the chosen row. SetMainMenuDB must have run first,
            // and selectedIndex must be below the number of entries it received.
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_mainMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric);
            UIScreenViewMgr.Instance.FocusController.SetFocus(_mainMenuNav[selectedIndex][0], PrimaryDevice, true);
        }
        #endregion
    }
}
