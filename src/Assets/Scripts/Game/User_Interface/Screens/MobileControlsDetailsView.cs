/*
 * Drives a screen that shows pages of mobile control help, switching between a classic and a touch
 * set of page objects with matching page dots and labels. Showing plays the front panel intro, and
 * focus and input listeners turn on only when that intro finishes. Hiding removes the listeners at
 * once, plays the outro, and finishes the base hide only when the outro ends. Every member reads
 * _menuVariables, which ResolveAssets fills and Destroy clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class MobileControlsDetailsView : UIScreenView
	{
		protected MobileControlsDetailsVariables _menuVariables;

		/// <summary>
		/// Localization keys indexed by page number, so ShowPage accepts page numbers 0 to 3 only.
		/// </summary>
		protected readonly string[] kPageTypeKey = new string[] { "MobileInputPageHitting", "MobileInputPageRunning", "MobileInputPagePitching", "MobileInputPageFielding" };

		public MobileControlsDetailsView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
		{}

		protected override void Reset()
		{
			base.Reset();
		}

		public void SetExitButton(bool isInGame)
		{
			_menuVariables.BackButton.SetActive(!isInGame);
			_menuVariables.DoneButton.SetActive(isInGame);
		}

		public override void Show()
		{
			base.Show();
			PlayScreenAnimation(MobileControlsDetailsVariables.eAnimationControllerType.FrontPanel, MobileControlsDetailsVariables.eAnimationList.Intro);
			OnEntered();
		}

		public override void Hide()
		{
			RemoveInputBackListener();
			RemoveInputGenericListener();
			PlayScreenAnimation(MobileControlsDetailsVariables.eAnimationControllerType.FrontPanel, MobileControlsDetailsVariables.eAnimationList.Outro);
		}

		/// <summary>
		/// The active list's count sets the loop, so the other list and PageDots must hold at least
		/// as many entries. For pageNumber 2 with showClassicInput true, classic page 2 and dot 2
		/// turn on, every touch page turns off, and the page label uses the third key.
		/// </summary>
		public void ShowPage(int pageNumber, bool showClassicInput, bool isIngameTutorial)
		{
			List<GameObject> activePages = showClassicInput ? _menuVariables.ClassicInputsPages : _menuVariables.TouchInputsPages;
			List<GameObject> deactivePages = !showClassicInput ? _menuVariables.ClassicInputsPages : _menuVariables.TouchInputsPages;

			for(int i = 0; i < activePages.Count; ++i)
			{
				activePages[i].SetActive(i == pageNumber);
				deactivePages[i].SetActive(false);
				_menuVariables.PageDots[i].spriteName = (i == pageNumber) ? _menuVariables.DotActiveSpriteName : _menuVariables.DotInactiveSpriteName;
			}

			_menuVariables.ControlTypeLabel.text = showClassicInput ? UILocalization.kMobileInputClassicLabel : UILocalization.kMobileInputTouchLabel;
			// A pageNumber past the key array throws here, after the loop has already hidden every
			// page.
			_menuVariables.ControlPageLabel.text = Localization.instance.Get(kPageTypeKey[pageNumber]);
			_menuVariables.BackButtonLabel.text = isIngameTutorial ? Localization.instance.Get("TutorialDone") : Localization.instance.Get("PromptBack");
		}

		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<MobileControlsDetailsVariables>();
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
		}

		/// <summary>
		/// Reached from the variables component's event or directly from PlayScreenAnimation; clips
		/// other than Intro and Outro do nothing.
		/// </summary>
		private void OnAnimationFinished(MobileControlsDetailsVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case MobileControlsDetailsVariables.eAnimationList.Intro:
					{
						UIScreenViewMgr.Instance.FocusController.Activate();
						// Listeners are added only once the intro ends, so input during the intro
						// is ignored.
						AddInputBackListener(OnBackInput);
						AddInputGenericListener(OnGenericInput);
					}
					break;

				case MobileControlsDetailsVariables.eAnimationList.Outro:
					{
						// Playing Initial before base.Hide puts the panel back on that clip for
						// the next Show.
						PlayScreenAnimation(MobileControlsDetailsVariables.eAnimationControllerType.FrontPanel, MobileControlsDetailsVariables.eAnimationList.Initial);
						base.Hide();
						OnLeft();
					}
					break;
			}
		}

		private void PlayScreenAnimation(MobileControlsDetailsVariables.eAnimationControllerType controllerType, MobileControlsDetailsVariables.eAnimationList animationType)
		{
			int controllerTypeId = (int)controllerType;
			int animationTypeId = (int)animationType;
			// Without a usable animator for the type, the finish handler runs at once, so Show and
			// Hide still complete their flow synchronously.
			if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerTypeId && _menuVariables.AnimationController[controllerTypeId] != null)
			{
				PlayAnimation(_menuVariables.AnimationController[controllerTypeId], animationTypeId);
			}
			else
			{
				OnAnimationFinished(animationType);
			}
		}

		private void OnBackInput(bool isDown, GameFramework.Device device)
		{
			// Acts on release, not on press.
			if (!isDown)
			{
				OnBackSelected();
			}
		}

		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
		{
			// Only bumper releases are handled; presses and other inputs are ignored.
			if (!isDown)
			{
				switch (input)
				{
					case UIFocusController.GenericInputs.LeftBumper:
						{
							DispatchEvent(UIEventID.eNextPage, device);
						}
						break;

					case UIFocusController.GenericInputs.RightBumper:
						{
							DispatchEvent(UIEventID.ePreviousPage, device);
						}
						break;
				}
			}
		}

		public override void Destroy()
		{
			// Unsubscribing before clearing the reference stops the variables component from
			// calling back into a destroyed view.
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;

			base.Destroy();
		}
	}

}
