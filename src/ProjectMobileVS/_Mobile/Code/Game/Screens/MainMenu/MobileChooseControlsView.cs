/*
 * Runs the choose-controls screen. Show plays the FrontPanel intro, and when it finishes, or at
 * once if there is no animator, focus activates and generic input is heard. Releasing Action1 or
 * Action2 dispatches the classic or touch input event. Hide plays the outro, and only its
 * completion resets the panel to Initial and calls base.Hide and OnLeft.
 */
using UnityEngine;
using System;
using GameFramework;

namespace Game {
	public class MobileChooseControlsView : UIScreenView {

		protected MobileChooseControlsVariables _menuVariables;
		
		public MobileChooseControlsView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) {

		}

		public override void Show() {
			base.Show();
			
			PlayScreenAnimation(MobileChooseControlsVariables.eAnimationControllerType.FrontPanel, MobileChooseControlsVariables.eAnimationList.Intro);

			OnEntered();
		}

		protected override void ResolveAssets() {
			_menuVariables = uiObject.GetComponent<MobileChooseControlsVariables>();

			_menuVariables.OnAnimationFinished += OnAnimationFinished;			
		}

		/// <summary>
		/// The generic listener is removed first so no choice can be made during the outro. The
		/// real hide waits for the Outro completion.
		/// </summary>
		public override void Hide() {
			RemoveInputGenericListener();

			PlayScreenAnimation(MobileChooseControlsVariables.eAnimationControllerType.FrontPanel, MobileChooseControlsVariables.eAnimationList.Outro);
		}

		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device) {
			// Acts on release from any device, with no primary-device check.
			if(!isDown) {
				switch(input) {
					case UIFocusController.GenericInputs.Action1:
						DispatchEvent(UIEventID.eClassicInput, device);
						PlaySoundEvent(UISound.SoundType.eSelect);
						break;
					case UIFocusController.GenericInputs.Action2:
						DispatchEvent(UIEventID.eTouchInput, device);
						PlaySoundEvent(UISound.SoundType.eSelect);
						break;
				}
			}
		}

		private void OnAnimationFinished(MobileChooseControlsVariables.eAnimationList clip) {
			switch(clip) {
				case MobileChooseControlsVariables.eAnimationList.Intro :
					UIScreenViewMgr.Instance.FocusController.Activate();
					AddInputGenericListener(OnGenericInput);
					break;
				case MobileChooseControlsVariables.eAnimationList.Outro :
					PlayScreenAnimation(MobileChooseControlsVariables.eAnimationControllerType.FrontPanel, MobileChooseControlsVariables.eAnimationList.Initial);

					base.Hide();
					OnLeft();
					break;
				default :
					break;
			}
		}

		/// <summary>
		/// With no animator in the slot, the finish handler runs synchronously, so Show and Hide
		/// still complete.
		/// </summary>
		private void PlayScreenAnimation(MobileChooseControlsVariables.eAnimationControllerType controllerType, MobileChooseControlsVariables.eAnimationList animationType) {
			int ct = (int)controllerType;
			int at = (int)animationType;
			if(_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > ct && _menuVariables.AnimationController[ct] != null) {
				PlayAnimation(_menuVariables.AnimationController[ct], at);
			}
			else {
				OnAnimationFinished(animationType);
			}
		}

		/// <summary>
		/// Only unsubscribes from the animation event.
		/// </summary>
		public override void Destroy() {
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
		}

	} // end class
} // end namespace
