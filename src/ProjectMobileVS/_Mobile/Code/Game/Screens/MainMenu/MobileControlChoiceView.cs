/*
 * Runs the control-choice screen. Show plays the FrontPanel intro, and its completion activates
 * focus and adds back and generic input listeners. Releasing Action1 or Action2 dispatches the
 * classic or touch input event, and releasing back calls OnBackSelected, all from any device. Hide
 * removes both listeners and plays the outro, and only the Outro completion resets the panel to
 * Initial and calls base.Hide and OnLeft.
 */
using UnityEngine;
using System;
using GameFramework;
using Game.EventData;

namespace Game {
	public class MobileControlChoiceView : UIScreenView {

		protected MobileControlChoiceVariables _menuVariables;

		public MobileControlChoiceView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) {

		}

		protected override void Reset() {
			base.Reset();
		}

		public override void Show() {
			base.Show();

			PlayScreenAnimation(MobileControlChoiceVariables.eAnimationControllerType.FrontPanel, MobileControlChoiceVariables.eAnimationList.Intro);

			OnEntered();
		}

		public override void Hide() {
			// Listeners go first so input cannot act while the outro plays.
			RemoveInputBackListener();
			RemoveInputGenericListener();

			PlayScreenAnimation(MobileControlChoiceVariables.eAnimationControllerType.FrontPanel, MobileControlChoiceVariables.eAnimationList.Outro);
		}

		protected override void ResolveAssets() {
			_menuVariables = uiObject.GetComponent<MobileControlChoiceVariables>();
			

			_menuVariables.OnAnimationFinished += OnAnimationFinished;
		}

		/// <summary>
		/// Called by MobileControlChoiceVariables, or directly by PlayScreenAnimation when no
		/// animator exists.
		/// </summary>
		private void OnAnimationFinished(MobileControlChoiceVariables.eAnimationList clip) {
			switch(clip) {
				case MobileControlChoiceVariables.eAnimationList.Intro :
					UIScreenViewMgr.Instance.FocusController.Activate();
					AddInputBackListener(OnBackInput);
					AddInputGenericListener(OnGenericInput);
					break;
				case MobileControlChoiceVariables.eAnimationList.Outro :
					PlayScreenAnimation(MobileControlChoiceVariables.eAnimationControllerType.FrontPanel, MobileControlChoiceVariables.eAnimationList.Initial);

					base.Hide();
					OnLeft();
					break;
				default :
					break;
			}
		}

		private void PlayScreenAnimation(MobileControlChoiceVariables.eAnimationControllerType controllerType, MobileControlChoiceVariables.eAnimationList animationType) {
			int ct = (int)controllerType;
			int at = (int)animationType;
			// A missing or out-of-range animator slot completes the clip at once, so focus and
			// listeners are still set up after Show.
			if(_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > ct && _menuVariables.AnimationController[ct] != null) {
				PlayAnimation(_menuVariables.AnimationController[ct], at);
			}
			else {
				OnAnimationFinished(animationType);
			}
		}

		#region Event Listeners

		private void OnBackInput(bool isDown, GameFramework.Device device) {
			// Acts on release, not on press.
			if(!isDown) {
				OnBackSelected();
			}
		}

		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device) {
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

		#endregion


		public override void Destroy() {
			// Unsubscribes before nulling _menuVariables, which it needs for the unsubscribe, and
			// then lets the base class clean up.
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;
			base.Destroy();
		}

	} // end class
} // end namespace
