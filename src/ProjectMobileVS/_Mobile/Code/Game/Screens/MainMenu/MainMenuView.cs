/*
 * Drives the main menu screen. It labels and locks the main and sub menu buttons from
 * CommonButtonData lists, maps each button GameObject to its data for the hover and select
 * handlers, and builds navigation rows for the focus controller. Show and Hide play intro and
 * outro clips on several animator slots, and the animation-finished callbacks count completions in
 * shared counters. Input listeners and focus are switched on only when the intro count reaches
 * two. base.Hide and OnLeft run only when the outro count equals its target, and a session end
 * raises that target so the rings outro is also awaited.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;
using Game.EventData;

namespace Game {
	public class MainMenuView : UIScreenView {

		/// <summary>
		/// When SetSubMenuDB gets exactly this many entries, it switches to the spaced layout that
		/// uses button slots 0 and 2.
		/// </summary>
		protected const int kSubMenuButtonsMin = 2;
		/// <summary>
		/// Alpha for locked items, applied to button materials, normal labels and sub buttons.
		/// </summary>
		protected const float kLockedAlpha = 0.3f;
		protected const float kFullAlpha = 1.0f;
		/// <summary>
		/// Reflection labels stay fainter than normal labels: 0.1 when locked, 0.3 when unlocked.
		/// </summary>
		protected const float kReflectionLockedAlpha = 0.1f;
		protected const float kReflectionFullAlpha = 0.3f;

		/// <summary>
		/// RequestRingsOutAnimation also reuses this value as the outro target, so both counts are
		/// 2 when the rings are involved.
		/// </summary>
		protected const int kNumberOfIntroAnimations = 2; // Mobile and 3dScene

		private const string _kUITag = "UIIndependantMenu";

		protected MainMenuVariables _menuVariables;
		private MainMenu3dSceneVariables _stadium3dScene;

		/// <summary>
		/// The keys are the button objects that raise the listener events, so each handler looks up
		/// its data by the source object.
		/// </summary>
		protected Dictionary<GameObject, CommonButtonData> _mainMenuInfos;
		/// <summary>
		/// Navigation grid: the main menu has one row holding every button, while the sub menu has
		/// one row per button, giving a single column.
		/// </summary>
		protected List<List<GameObject>> _mainMenuNav;

		protected Dictionary<GameObject, CommonButtonData> _subMenuInfos;
		protected List<List<GameObject>> _subMenuNav;

		protected UIButtonPrompts _promptsBar;

		/// <summary>
		/// Raised by Intro and RingsIntro completions and compared with &gt;=, so a count that
		/// jumps past two still enables input, since one Intro can add two.
		/// </summary>
		protected int _currentIntroAnimationCount;
		/// <summary>
		/// Hide sets this to 0. Completion needs it to equal _numberOfOutroAnimations.
		/// </summary>
		protected int _currentOutroAnimationCount;
		/// <summary>
		/// Stays 1 until RequestRingsOutAnimation sets it to 2.
		/// </summary>
		protected int _numberOfOutroAnimations = 1;
		/// <summary>
		/// Set by RequestLogoCameraReset and read when the outro completes, to put the default
		/// camera back on the RBILogo.
		/// </summary>
		private bool _resetLogoCameraRequested;
		/// <summary>
		/// True while the sub panel is shown, so Hide also plays its SubMenuOutro.
		/// </summary>
		private bool _subPanelOpened = false;

		private UIPanel[] _panels;

		public MainMenuView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) {
			_numberOfOutroAnimations = 1;
			_currentIntroAnimationCount = 0;
			_currentOutroAnimationCount = 0;
		}

		public override void Show() {
			base.Show();

			SetCommonBackgroundVisibility(false, "UIBackgroundLayer");
			SetCommonBackgroundVisibility(false, "UIMenuLayer1");

			// The logo is moved to the UI3D camera only when it is not already using it.
			if(_stadium3dScene != null && _stadium3dScene.CurrentCameraMode != MainMenu3dSceneVariables.eCameraMode.UI3D) {
				_stadium3dScene.ApplyUI3DCameraToRBILogo();
			}

			// Each of these three calls reports Intro finished, either later from its animator or
			// at once when that slot has no animator.
			PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.Mobile, MainMenuVariables.eAnimationList.Intro);
			PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.MainMenu3DPanel, MainMenuVariables.eAnimationList.Intro);
			PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.MobileTop, MainMenuVariables.eAnimationList.Intro);

			OnEntered();
		}

		public override void Hide() {
			// Input and focus are cut first so nothing reacts during the outro. The screen stays
			// up until CheckAnimationsOutCount sees enough outro completions.
			RemoveInputBackListener();
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			UIScreenViewMgr.Instance.FocusController.SetFocus(null, true);
			UIScreenViewMgr.Instance.FocusController.ResetDevicesMapping();
			UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(GameFramework.Device.UnityInputDevice1);

			// Reset before the outros start, because a slot without an animator reports completion
			// synchronously inside these calls.
			_currentOutroAnimationCount = 0;
			PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.Mobile, MainMenuVariables.eAnimationList.Outro);
			PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.MainMenu3DPanel, MainMenuVariables.eAnimationList.Outro);
			PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.MobileTop, MainMenuVariables.eAnimationList.Outro);

			if(_subPanelOpened) {
				PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.SubMenu, MainMenuVariables.eAnimationList.SubMenuOutro);
			}

			// True only after RequestRingsOutAnimation. PlayRingsAnimation runs the rings
			// completion at once, which adds the second outro count.
			if(_numberOfOutroAnimations == 2) {
				PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsOutro);
			}
		}

		/// <summary>
		/// Calls the finish handler straight away when the slot is out of range or empty, so a
		/// missing animator does not stall the intro or outro counting. The enum values are used
		/// directly as the controller index and the clip id.
		/// </summary>
		private void PlayScreenAnimation(MainMenuVariables.eAnimationControllerType controllerType, MainMenuVariables.eAnimationList animationType) {
			int ct = (int)controllerType;
			int at = (int)animationType;
			if(_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > ct && _menuVariables.AnimationController[ct] != null) {
				PlayAnimation(_menuVariables.AnimationController[ct], at);
			}
			else {
				OnAnimationFinished(animationType);
			}
		}

		private void OnAnimationFinished(MainMenuVariables.eAnimationList clip) {
			switch(clip) {
				case MainMenuVariables.eAnimationList.Intro :
					// Puts the top bar in its Initial state. Initial completions fall through to
					// default, so this does not loop.
					PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.MobileTop, MainMenuVariables.eAnimationList.Initial);
					_currentIntroAnimationCount++;
					// Each Intro counts once, and counts again when there is no 3D scene or when
					// its TeamNamesRings is already in AnimationState[2]. Example: with no scene,
					// the first Intro takes the count from 0 to 2 and input turns on.
					if(_stadium3dScene != null) {
						if(_stadium3dScene.IsCurrentAnimationState(MainMenu3dSceneVariables.eAnimationControllerType.TeamNamesRings, _stadium3dScene.AnimationState[2])) {
							_currentIntroAnimationCount++;
						}
					}  else {
						_currentIntroAnimationCount++;
					}
					CheckAnimationsInCount();
					break;
				case MainMenuVariables.eAnimationList.Outro :
					_currentOutroAnimationCount++;
					CheckAnimationsOutCount();
					break;

				case MainMenuVariables.eAnimationList.SubMenuOutro :
					// After the sub panel leaves, its animator is returned to SubMenuInitial.
					PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.SubMenu, MainMenuVariables.eAnimationList.SubMenuInitial);
					break;

				case MainMenuVariables.eAnimationList.RefreshAnimationCallback:
					break;
				default :
					break;
			}
		}

		private void CheckAnimationsOutCount() {
			// Uses ==, so this block runs once, when the count reaches the target; later outro
			// callbacks push the count past it and do nothing. Example: with target 1, three Outro
			// callbacks give 1, 2 and 3, and only the first finishes the hide.
			if(_currentOutroAnimationCount == _numberOfOutroAnimations) {
				PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.MainMenu3DPanel, MainMenuVariables.eAnimationList.Initial);

				if(_stadium3dScene != null && _resetLogoCameraRequested) {
					_stadium3dScene.ApplyDefaultCameraToRBILogo();
				}

				// base.Hide and OnLeft run here rather than in Hide, so the screen stays up while
				// the outros play.
				base.Hide();
				OnLeft();
				RemoveInputBackListener();
				RemoveInputGenericListener();
			}
		}

		private void CheckAnimationsInCount() {
			// Adds the back and generic input listeners and activates focus once the intro count
			// is at least two.
			if(_currentIntroAnimationCount >= kNumberOfIntroAnimations) {
				AddInputBackListener(OnBackInput);
				AddInputGenericListener(OnGenericInput);
				UIScreenViewMgr.Instance.FocusController.Activate();
			}
		}

		/// <summary>
		/// Unhooks the main menu button handlers before dropping the map, because the button
		/// objects outlive it and a later event would otherwise index a null dictionary.
		/// </summary>
		protected override void Reset() {
			base.Reset();

			if(_mainMenuInfos != null) {
				foreach(GameObject item in _mainMenuInfos.Keys) {
					UIEventDeviceListener.Get(item).onItemFocused -= OnMainMenuHover;
					UIEventDeviceListener.Get(item).onItemReleased -= OnMainMenuSelect;
				}

				_mainMenuInfos = null;
			}

			_mainMenuNav = null;

			ResetSubMenu();
		}

		/// <summary>
		/// Does the same for the sub buttons. It also runs whenever the sub panel is hidden.
		/// </summary>
		private void ResetSubMenu() {
			if(_subMenuInfos != null) {
				foreach(GameObject item in _subMenuInfos.Keys) {
					UIEventDeviceListener.Get(item).onItemReleased -= OnSubMenuSelect;
				}

				_subMenuInfos = null;
			}
			_subMenuNav = null;
		}

		protected override void ResolveAssets() {
			// Requires uiObject to carry MainMenuVariables, since every later member reads
			// _menuVariables. Destroy undoes the subscriptions made here.
			_menuVariables = uiObject.GetComponent<MainMenuVariables>();
			_panels = _menuVariables.GetComponentsInChildren<UIPanel>();

			_menuVariables.MobileExhibitionLabel.text = UILocalization.kExhibitionLabel;
			_menuVariables.MobileSeasonLabel.text = UILocalization.kSeasonLabel;
			_menuVariables.MobilePostseasonLabel.text = UILocalization.kFullPostSeasonLabel;
			_menuVariables.MobileOptionLabel.text = UILocalization.kSettingsLabel;
			_menuVariables.MobileLeaderboardsLabel.text = UILocalization.kLeaderboardsLabel;

			_menuVariables.OnAnimationFinished += OnAnimationFinished;

			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded += OnSessionEnded;
		}

		public void SetSeasonAndPostseasonDescription(string seasonDescription, string postSeasonDescription) {
			_menuVariables.MobileSeasonDescriptionLabel.text = seasonDescription;
			_menuVariables.MobilePostseasonDescriptionLabel.text = postSeasonDescription;
		}

		/// <summary>
		/// The source must be a button registered by SetMainMenuDB, otherwise the dictionary
		/// indexer throws.
		/// </summary>
		protected void OnMainMenuHover(GameObject source, GameFramework.Device device) {
			_menuVariables.MainDescription.text = _mainMenuInfos[source].Description;
		}

		/// <summary>
		/// Only the primary device can select. The lock flag is passed to OnItemSelected instead of
		/// being checked here.
		/// </summary>
		protected void OnMainMenuSelect(GameObject source, GameFramework.Device device) {
			if(device == PrimaryDevice) {
				OnItemSelected(_mainMenuInfos[source], device, _mainMenuInfos[source].IsLocked);
			}
		}

		/// <summary>
		/// Makes the next Hide also wait for the rings outro.
		/// </summary>
		protected void OnSessionEnded() {
			RequestRingsOutAnimation();
		}

		protected void OnSubMenuSelect(GameObject source, GameFramework.Device device) {
			if(device == PrimaryDevice) {
				// Locked entries still reach this point and answer with the error sound instead of
				// dispatching.
				if(!_subMenuInfos[source].IsLocked) {
					ItemSelectionData sendData = new ItemSelectionData(device, _subMenuInfos[source]);
					DispatchEvent(UIEventID.eSubMenuItemSelection, sendData);
					PlaySoundEvent(UISound.SoundType.eSelect);
				} else {
					PlaySoundEvent(UISound.SoundType.eError);
				}
			}
		}

		protected void OnBackInput(bool isDown, GameFramework.Device device) {
			// Acts on press (isDown), whereas the generic input handler below acts on release.
			if(device == PrimaryDevice && isDown) {
				OnBackSelected();
			}
		}

		protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device) {
			// Only a Start release from the primary device does anything: it dispatches the
			// leaderboards event.
			if(device == PrimaryDevice && !isDown) {
				switch(input) {
					case UIFocusController.GenericInputs.Start :
						DispatchEvent(UIEventID.eMobileShowLeaderboards, device);
						break;
					default:
						break;
				}
			}
		}

		#region Temp System
		private void DisplaySignInMessage(string title, string message) {

		}
		#endregion
		
		public override void Destroy() {
			// Reset runs first to unhook the button listeners, and the animation handler is
			// detached before _menuVariables is nulled.
			Reset();

			if(_stadium3dScene != null) {
				_stadium3dScene.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
				_stadium3dScene = null;
			}

			_menuVariables.OnAnimationFinished -= OnAnimationFinished;

			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded -= OnSessionEnded;

			_menuVariables = null;

			if(_promptsBar != null) {
				_promptsBar.RemoveAllPrompts();
				_promptsBar.Destroy();
			}

			base.Destroy();
		}

		public void RequestLogoCameraReset() {
			_resetLogoCameraRequested = true;
		}

		/// <summary>
		/// Needs at least as many MainButtons as entries, because entry i drives button i. Locked
		/// entries get a disabled collider so they cannot be clicked, plus 0.3 alpha on the
		/// material and labels.
		/// </summary>
		public void SetMainMenuDB(List<CommonButtonData> mainMenuData) {
			_menuVariables.MainDescription.gameObject.SetActive(false);
			_mainMenuNav = new List<List<GameObject>>();
			_mainMenuNav.Add(new List<GameObject>());
			_mainMenuInfos = new Dictionary<GameObject, CommonButtonData>();

			for(int i = 0; i < mainMenuData.Count; ++i) {
				GameObject go = _menuVariables.MainButtons[i];
				MeshRenderer mr = go.GetComponentInChildren<MeshRenderer>();
				// Color is a struct, so the alpha change takes effect only once it is assigned
				// back to the material.
				Color mMtlColor = mr.material.color;

				go.collider.enabled = !mainMenuData[i].IsLocked;
				mMtlColor.a = mainMenuData[i].IsLocked ? kLockedAlpha : kFullAlpha;
				mr.material.color = mMtlColor;

				// Setup the button data and dictionary info
				_mainMenuInfos.Add(go, mainMenuData[i]);
				// The handlers added here are removed by Reset.
				UIEventDeviceListener.Get(go).onItemFocused += OnMainMenuHover;
				UIEventDeviceListener.Get(go).onItemReleased += OnMainMenuSelect;

				UILabel[] mLabels = go.GetComponentsInChildren<UILabel>();
				if(mLabels != null && mLabels.Length > 0) {
					foreach(UILabel mLabel in mLabels) {
						mLabel.text = _mainMenuInfos[go].Label;
						
						// A case-insensitive name match picks out reflection labels, which get 0.1
						// or 0.3 alpha instead of 0.3 or 1.0.
						if(!mLabel.name.ToLower().Contains("_reflection")) {
							UIObjectAlpha mAlpha = mLabel.GetComponent<UIObjectAlpha>();
							if(mAlpha == null){
								mAlpha = mLabel.gameObject.AddComponent<UIObjectAlpha>();
							}
							mAlpha.Alpha = mainMenuData[i].IsLocked ? kLockedAlpha : kFullAlpha;
						} else {
							UIObjectAlpha mAlpha = mLabel.GetComponent<UIObjectAlpha>();
							if(mAlpha == null) 
						  		mAlpha = mLabel.gameObject.AddComponent<UIObjectAlpha>();
							mAlpha.Alpha = (mainMenuData[i].IsLocked ? kReflectionLockedAlpha : kReflectionFullAlpha);
						}
					}
				}

				// Setup the navigation info
				_mainMenuNav[0].Add(go);
			}
		}

		/// <summary>
		/// Builds a fresh sub menu and opens the panel with its intro animation.
		/// </summary>
		public void SetSubMenuDB(MainMenuComponent.eMainMenuSection parentSection, List<CommonButtonData> subMenuData) {			
			_subMenuNav = new List<List<GameObject>>();
			_subMenuInfos = new Dictionary<GameObject, CommonButtonData>();

			// Called with true, so ResetSubMenu does not run and the collections just created
			// survive.
			SetSubMenuPanelVisibility(true, true);

			for(int i = 0; i < subMenuData.Count; ++i) {
				// With exactly two entries the buttons are spaced out; otherwise entry i uses slot
				// i. Example: two entries use slots 0 and 2, and three entries use 0, 1 and 2.
				int index = (subMenuData.Count == kSubMenuButtonsMin) ? i * 2 : i;
				GameObject go = _menuVariables.SubMenuButtons[index];

				UIObjectAlpha goAlpha = go.GetComponent<UIObjectAlpha>() != null ? go.GetComponent<UIObjectAlpha>() : go.AddComponent<UIObjectAlpha>();

				go.SetActive(true);
				go.collider.enabled = !subMenuData[i].IsLocked;
				goAlpha.Alpha = subMenuData[i].IsLocked ? kLockedAlpha : kFullAlpha;

				// Setup the button data and dictionary info
				_subMenuInfos.Add(go, subMenuData[i]);
				UIEventDeviceListener.Get(go).onItemReleased += OnSubMenuSelect;

				UILabel goLabel = go.GetComponentInChildren<UILabel>();
				if(goLabel != null) {
					goLabel.text = _subMenuInfos[go].Label;
				}

				// Descriptions are filled only in the two-entry layout, by entry position.
				if(subMenuData.Count == kSubMenuButtonsMin && _menuVariables.SubMenuDescriptions[i] != null) {
					_menuVariables.SubMenuDescriptions[i].text = _subMenuInfos[go].Description;
				}

				// Setup the navigation info
				_subMenuNav.Add(new List<GameObject>() { go });
			}

			// Hide or clear out the unused buttons and descriptions
			if(subMenuData.Count == kSubMenuButtonsMin) {
				// Slots 1 and 3 are the gaps in the two-entry layout, so SubMenuButtons needs at
				// least four entries here.
				_menuVariables.SubMenuButtons[1].SetActive(false);
				_menuVariables.SubMenuButtons[3].SetActive(false);
			} else {
				for(int i = 0; i < _menuVariables.SubMenuDescriptions.Length; ++i) {
					_menuVariables.SubMenuDescriptions[i].text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Records the open state for Hide. When animating in, the panel is activated first so its
		/// animator can run; when animating out, the panel stays active and plays SubMenuOutro.
		/// Hiding always clears the sub menu data and listeners at once, even while the outro is
		/// still playing.
		/// </summary>
		public void SetSubMenuPanelVisibility(bool isVisible, bool withAnimation = false) {
			_subPanelOpened = isVisible;
			if(withAnimation) {
				if(isVisible) {
					_menuVariables.SubMenuPanel.SetActive(isVisible);
				}
				MainMenuVariables.eAnimationList mAnimList = (isVisible) ? MainMenuVariables.eAnimationList.SubMenuIntro : MainMenuVariables.eAnimationList.SubMenuOutro;
				PlayScreenAnimation(MainMenuVariables.eAnimationControllerType.SubMenu, mAnimList);
			} else {
				_menuVariables.SubMenuPanel.SetActive(isVisible);
			}

			if(!isVisible) {
				ResetSubMenu();
			}
		}

		/// <summary>
		/// Places the panel just below its parent main button: same x and z, with y lowered by the
		/// button collider's height. Example: a button at y 2 with collider height 0.5 gives y 1.5.
		/// </summary>
		private void SetSubMenuPanelPosition(MainMenuComponent.eMainMenuSection parentSection) {
			GameObject parentObj = _menuVariables.MainButtons[(int)parentSection];
			Vector3 newPos = new Vector3(parentObj.transform.position.x,
										 parentObj.transform.position.y - parentObj.collider.bounds.size.y,
										 parentObj.transform.position.z);

			_menuVariables.SubMenuPanel.transform.position = newPos;
		}

		/// <summary>
		/// Needs SetMainMenuDB first. selectedIndex picks a button in the single row, which loops
		/// horizontally.
		/// </summary>
		public void FocusMainMenu(int selectedIndex) {			
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_mainMenuNav, PrimaryDevice, UINavigation.eLoopType.Horizontal, UISound.SoundEvent.eGeneric);
			UIScreenViewMgr.Instance.FocusController.SetFocus(_mainMenuNav[0][selectedIndex], PrimaryDevice, true);
		}

		/// <summary>
		/// Needs SetSubMenuDB first, and selectedIndex picks a row of the one-column grid.
		/// Afterwards the parent main button receives an OnPress(false) notification through
		/// UICamera.
		/// </summary>
		public void FocusSubMenu(int mainSectionIndex, int selectedIndex) {
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_subMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric);			
			UIScreenViewMgr.Instance.FocusController.SetFocus(_subMenuNav[selectedIndex][0], PrimaryDevice, true);
		
			UICamera.Notify(_mainMenuNav[0][mainSectionIndex], "OnPress", false); 
		}

		public void RequestRingsOutAnimation() {
			// Hide also compares against this value of 2 to decide whether to play the rings
			// outro.
			_numberOfOutroAnimations = kNumberOfIntroAnimations;
		}

		public void PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList animationType) {
			// Plays no clip itself: it runs the rings completion handler at once.
			On3dSceneAnimationFinished(animationType);
		}

		public void PlayStadiumLoopAnimation() {
			if(_stadium3dScene != null) {
				_stadium3dScene.Play3dSceneAnimationDirectly(MainMenu3dSceneVariables.eAnimationControllerType.Stadium, "Main_Intro_Loop");
			}
		}

		public void PlayTeamLogosLoopAnimation() {
			if(_stadium3dScene != null) {
				_stadium3dScene.Play3dSceneAnimationDirectly(MainMenu3dSceneVariables.eAnimationControllerType.TeamLogos, "TeamLogoBox_Loop");
			}
		}

		/// <summary>
		/// RingsIntro and RingsOutro each count as one completion and move the rings to their idle
		/// or initial state. The follow-up clips match no case, which ends the chain.
		/// </summary>
		private void On3dSceneAnimationFinished(MainMenu3dSceneVariables.eAnimationList clip) {
			switch(clip) {
				case MainMenu3dSceneVariables.eAnimationList.RingsIntro :
					PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsIdle);
					_currentIntroAnimationCount++;
					CheckAnimationsInCount();
					break;
				case MainMenu3dSceneVariables.eAnimationList.RingsOutro :
					PlayRingsAnimation(MainMenu3dSceneVariables.eAnimationList.RingsInitial);
					_currentOutroAnimationCount++;
					CheckAnimationsOutCount();
					break;
			}
		}

	}

} // end namespace Game
