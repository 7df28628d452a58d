using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using Game.EventData;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// This is the base class for all views, which are the visual items meant to be rendered on the
	// display. Views are what gets instantiated from the prefabs that designers create.
	// </summary>
	// -----------------------------------------------------------------------
	public class UIScreenView : IUIScreenView
	{

		// The object instantiated from the prefab of this view.
		public GameObject uiObject;

		// The friendly name of the view that is available
		public UIScreenID screenId;

		/// <summary>
		/// Ids of the buttons of a menu screen.
		/// </summary>
		public enum eButtonID
		{
		}

		/// <summary>
		/// The loops walk every value from eCountStart up to but excluding eCountEnd. A new input
		/// type must be added before eCountEnd.
		/// </summary>
		protected enum InputType
		{
			eCountStart,
			/// <summary>
			/// eSelect shares the value of eCountStart, so code that uses eCountStart is addressing
			/// the select slot.
			/// </summary>
			eSelect = eCountStart,
			eBack,
			eCustom,
			eGeneric,
			/// <summary>
			/// With the four input types above, this is 4 and is never stored as a listener slot.
			/// </summary>
			eCountEnd,
		}

		/// <summary>
		/// Number of controller devices whose focus is suspended and resumed.
		/// </summary>
		private const int ControllerCount = 4;

		/// <summary>
		/// This is null until Init runs. Entries exist only between SuspendFocus and the next
		/// ResumeFocus.
		/// </summary>
		protected Dictionary<Device, FocusData> _suspendedFocusData;

		/// <summary>
		/// Every sound type starts mapped to eGeneric. Subclasses may replace entries, and a type
		/// with no entry plays nothing.
		/// </summary>
		protected Dictionary<UISound.SoundType, UISound.SoundEvent> _soundMap = new Dictionary<UISound.SoundType, UISound.SoundEvent>() {
						{UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric},
						{UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric},
						{UISound.SoundType.eBack, UISound.SoundEvent.eGeneric},
						{UISound.SoundType.eError, UISound.SoundEvent.eGeneric}
				};

		/// <summary>
		/// dictionary of variables of all input we support
		/// </summary>
		private Dictionary<InputType, Delegate> _inputListeners = new Dictionary<InputType, Delegate>();



		// ---------------------------------------------
		// Interface
		// ---------------------------------------------

		public delegate void UIScreenViewEvent(UIEventID eventId, object obj);

		/// <summary>
		/// Prototype method used to register event listeners
		/// </summary>
		public event UIScreenViewEvent OnUIScreenViewEvent = (eventId, obj) => { };

		/// <summary>
		/// Number of users that currently hold this screen.
		/// </summary>
		public int ScreenCount { get; set; }

		/// <summary>
		/// Checks if this UIScreen has focus or not.
		/// </summary>
		public bool HasFocus { get; private set; }

		/// <summary>
		/// The primary device of the screen.
		/// </summary>
		public Device PrimaryDevice { get; set; }

		/// <summary>
		/// Ctor that instantiates the prefab under the given object and initializes the view.
		/// </summary>
		/// <param name="uiScreenId"></param>
		/// <param name="prefab"></param>
		/// <param name="destObj"></param>
		public UIScreenView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
		{
			// The base constructor calls the virtual ResolveAssets and Init. Overrides therefore
			// run before the derived constructor body, and cannot rely on state that the body
			// sets.
			screenId = uiScreenId;

			PrimaryDevice = GameFramework.Device.Invalid;

			// This must precede Init, because AssignMainCamera reads uiObject. ResolveAssets runs
			// inside this call before Init, when _inputListeners has no keys and
			// _suspendedFocusData is null. Adding input listeners there would throw.
			Instantiate(prefab, destObj);

			Init();
		}


		/// <summary>
		/// Routes events through the event system.
		/// </summary>
		/// <param name="eventId">ID of the event type, only used for this routing.</param>
		/// <param name="obj">Object data that can be passed by the listener.</param>
		public void DispatchEvent(UIEventID eventId, object obj)
		{
			// The event starts with an empty handler, so invoking it never hits a null delegate.
			OnUIScreenViewEvent(eventId, obj);
		}

		/// <summary>
		/// Queues a UI sound to play
		/// </summary>
		/// <param name="soundType">Ui sound.</param>
		protected void PlaySoundEvent(UISound.SoundType soundType)
		{
			if (_soundMap.ContainsKey(soundType))
			{
				UISound.Play(soundType, _soundMap[soundType]);
			}
		}

		/// <summary>
		/// Plays the animations, caller needs to make sure no null values are passed in.
		/// </summary>
		/// <param name="animationController">The animation controller belonging to the UI screen in question.</param>
		/// <param name="animationId">The animation ID that this screen wishes to play.</param>
		protected void PlayAnimation(Animator animationController, int animationId)
		{
			// The animator needs an integer parameter named "Transition".
			animationController.SetInteger("Transition", animationId);
		}

		public void SetCommonBackgroundVisibility(bool isVisible, string layer = "UIBackgroundLayer")
		{
			// layer is used as a tag. An object with that tag, holding a CommonBackground among
			// its children, must exist, or the next lines dereference null.
			var uiLayer = GameObject.FindGameObjectWithTag(layer);
			var commonBackground = uiLayer.GetComponentInChildren<CommonBackground>();
			if (isVisible)
				commonBackground.Show();
			else
				commonBackground.Hide();
		}

		/// <summary>
		/// Instantiates the views prefab and assigns it to this class
		/// </summary>
		private void Instantiate(UnityEngine.Object prefab, GameObject destObj)
		{
			// The prefab must be a GameObject. Any other object makes the "as" cast yield null.
			// The copy spawns at destObj's world position with no rotation.
			uiObject = UnityEngine.Object.Instantiate(prefab, destObj.transform.position, Quaternion.identity) as GameObject;

			//assign all of the important objects to absolutely necessary variables
			ResolveAssets();

			// Setting parent keeps the world scale by adjusting the local one. Resetting
			// localScale to 1 afterwards makes the screen take on the parent's scale.
			uiObject.transform.parent = destObj.transform;
			uiObject.transform.localScale = new Vector3(1, 1, 1);
			// The screen stays inactive until Show is called.
			uiObject.SetActive(false);
		}

		/// <summary>
		/// Points every UIAnchor under this view at the UI camera held by UIScreenViewMgr.
		/// </summary>
		protected void AssignMainCamera()
		{

			Camera mainCamera = UIScreenViewMgr.Instance.UIMainCamera;

			UIAnchor[] anchors = uiObject.GetComponentsInChildren<UIAnchor>();
			if (anchors != null && anchors.Length > 0)
			{
				foreach (UIAnchor anchor in anchors)
				{
					anchor.uiCamera = mainCamera;
				}
			}
		}

		/// <summary>
		/// Shows/Renders this UI screen.
		/// </summary>
		public virtual void Show()
		{
			if (uiObject != null)
			{
				uiObject.SetActive(true);
			}
		}

		/// <summary>
		/// Hides/Not rendered this UI screen.
		/// </summary>
		public virtual void Hide()
		{
			if (uiObject != null)
			{
				uiObject.SetActive(false);
			}
		}

		/// <summary>
		/// Every screen starts unfocused, with empty listener slots and ScreenCount 1.
		/// </summary>
		protected virtual void Init()
		{
			AssignMainCamera();

			_suspendedFocusData = new Dictionary<GameFramework.Device, FocusData>();

			HasFocus = false;
			// This creates a null slot for each input type. The other listener methods index the
			// dictionary directly and would throw without it.
			ResetInputListeners();
			ScreenCount = 1;
		}

		protected virtual void Reset()
		{

		}

		/// <summary>
		/// Focus is restored first, then the saved listeners, and only then is eScreenFocused
		/// raised. Unfocus undoes the same steps in the same order.
		/// </summary>
		public virtual void Focus()
		{

			ResumeFocus();

			ResumeInputListeners();

			//when the focus receives...
			OnFocused();
		}

		public virtual void Unfocus()
		{
			SuspendFocus();

			SuspendInputListeners();

			//when the focus leaves
			OnUnfocused();
		}

		private void SuspendFocus()
		{
			if (UIConfig.HasUIFocusController)
			{
				// The bound compares the enum's integer value with ControllerCount, starting from
				// UnityInputDevice1's value.
				for (Device eDevice = Device.UnityInputDevice1; (int)eDevice < ControllerCount; ++eDevice)
				{
					FocusData focusData = UIScreenViewMgr.Instance.FocusController.GetCurrentFocusData(eDevice);
					if (focusData != null)
					{
						// Only devices with focus data are saved. A second Unfocus before Focus
						// overwrites the saved entry.
						_suspendedFocusData[eDevice] = focusData;
						if (focusData.Focus != null)
						{
							// Clearing the focus means the controller no longer points at this
							// screen's widgets while it is unfocused.
							UIScreenViewMgr.Instance.FocusController.SetFocus(null, eDevice, true);
						}
					}
				}
			}
			// HasFocus changes even when there is no focus controller.
			HasFocus = false;
		}

		/// <summary>
		/// This unsubscribes but keeps the delegates in their slots, so that ResumeInputListeners
		/// can subscribe them again.
		/// </summary>
		private void SuspendInputListeners()
		{
			for (uint i = (uint)InputType.eCountStart; i < (uint)InputType.eCountEnd; ++i)
			{
				InputType inputType = (InputType)i;
				if (_inputListeners[inputType] != null)
				{
					UnregisterInputListener(inputType);
				}
			}
		}

		private void ResumeFocus()
		{
			if (UIConfig.HasUIFocusController)
			{
				for (Device eDevice = Device.UnityInputDevice1; (int)eDevice < ControllerCount; ++eDevice)
				{
					FocusData focusData;
					if (_suspendedFocusData.TryGetValue(eDevice, out focusData))
					{
						if (focusData.NavGroup != null)
						{
							// The navigation group is restored before the focused item and the
							// device mapping.
							UIScreenViewMgr.Instance.FocusController.SetFocusGroup(focusData.NavGroup.Map, eDevice, focusData.NavGroup.LoopType, focusData.HighlightSound);
						}
						if (focusData.Focus != null)
						{
							UIScreenViewMgr.Instance.FocusController.SetFocus(focusData.Focus, eDevice, true);
						}
						UIScreenViewMgr.Instance.FocusController.SetDeviceMapping(eDevice, focusData.DeviceMapping);

						// The entry is removed so that a later Focus without a new Unfocus does
						// not restore stale data.
						_suspendedFocusData.Remove(eDevice);
					}
				}
			}

			HasFocus = true;
		}

		private void ResumeInputListeners()
		{
			for (uint i = (uint)InputType.eCountStart; i < (uint)InputType.eCountEnd; ++i)
			{
				InputType inputType = (InputType)i;
				if (_inputListeners[inputType] != null)
				{
					RegisterInputListener(inputType, _inputListeners[inputType]);
				}
			}
		}

		/// <summary>
		/// Resolve the important objects and make sure they are not null.
		/// </summary>
		protected virtual void ResolveAssets()
		{
		}

		protected void OnEntered()
		{
			DispatchEvent(UIEventID.eScreenEntered, this);
		}

		/// <summary>
		/// Clears subclass state and all listeners before announcing that the screen was left.
		/// </summary>
		protected void OnLeft()
		{
			Reset();
			ResetInputListeners();
			DispatchEvent(UIEventID.eScreenLeft, this);
		}

		protected void OnFocused()
		{
			DispatchEvent(UIEventID.eScreenFocused, this);
		}

		protected void OnUnfocused()
		{
			DispatchEvent(UIEventID.eScreenUnfocused, this);
		}

		protected void OnBackSelected()
		{
			DispatchEvent(UIEventID.eNavBack, this);
			PlaySoundEvent(UISound.SoundType.eBack);
		}

		protected void OnContinueSelected()
		{
			DispatchEvent(UIEventID.eNavContinue, this);
		}

		protected void OnItemSelected(object obj, Device device, bool isLocked = false)
		{
			// A locked item only plays the error sound. No selection event is sent.
			if (isLocked)
			{
				PlaySoundEvent(UISound.SoundType.eError);
			}
			else
			{
				var data = new ItemSelectionData(device, obj);
				DispatchEvent(UIEventID.eItemSelection, data);
				PlaySoundEvent(UISound.SoundType.eSelect);
			}
		}

		protected void AddInputSelectListener(UIFocusController.InputSelectReceived callback)
		{
			AddInputListener(InputType.eCountStart, callback);
		}

		protected void AddInputBackListener(UIFocusController.InputBackReceived callback)
		{
			AddInputListener(InputType.eBack, callback);
		}

		protected void AddInputCustomListener(UIFocusController.InputCustomReceived callback)
		{
			AddInputListener(InputType.eCustom, callback);
		}

		protected void AddInputGenericListener(UIFocusController.InputGenericReceived callback)
		{
			AddInputListener(InputType.eGeneric, callback);
		}

		/// <summary>
		/// If the slot already holds a callback, the new one is ignored. Remove the old listener
		/// first to replace it.
		/// </summary>
		private void AddInputListener(InputType inputType, Delegate callback)
		{
			if (_inputListeners[inputType] == null)
			{
				// The callback is stored even without a focus controller, so it is still tracked
				// by the reset and removal logic.
				RegisterInputListener(inputType, callback);
				_inputListeners[inputType] = callback;
			}
		}

		private void RegisterInputListener(InputType inputType, Delegate callback)
		{
			if (UIConfig.HasUIFocusController)
			{
				switch (inputType)
				{
					case InputType.eCountStart:
						// The "as" cast relies on the typed Add methods. A delegate of another
						// type becomes null and subscribes nothing.
						UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived += callback as UIFocusController.InputSelectReceived;
						break;
					case InputType.eBack:
						UIScreenViewMgr.Instance.FocusController.OnInputBackReceived += callback as UIFocusController.InputBackReceived;
						break;
					case InputType.eCustom:
						UIScreenViewMgr.Instance.FocusController.OnInputCustomReceived += callback as UIFocusController.InputCustomReceived;
						break;
					case InputType.eGeneric:
						UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived += callback as UIFocusController.InputGenericReceived;
						break;
				}
			}
		}

		protected void RemoveInputSelectListener()
		{
			RemoveInputListener(InputType.eCountStart);
		}

		protected void RemoveInputBackListener()
		{
			RemoveInputListener(InputType.eBack);
		}

		protected void RemoveInputCustomListener()
		{
			RemoveInputListener(InputType.eCustom);
		}

		protected void RemoveInputGenericListener()
		{
			RemoveInputListener(InputType.eGeneric);
		}

		private void RemoveInputListener(InputType inputType)
		{
			if (_inputListeners[inputType] != null)
			{
				// Unregistering reads the stored delegate, so it must happen before the slot is
				// cleared below.
				UnregisterInputListener(inputType);
			}

			_inputListeners[inputType] = null;
		}

		/// <summary>
		/// Removes the delegate currently stored in the slot. Callers must run this before
		/// overwriting or clearing that slot.
		/// </summary>
		private void UnregisterInputListener(InputType inputType)
		{
			if (UIConfig.HasUIFocusController)
			{
				switch (inputType)
				{
					case InputType.eCountStart:
						UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived -= _inputListeners[InputType.eCountStart] as UIFocusController.InputSelectReceived;
						break;
					case InputType.eBack:
						UIScreenViewMgr.Instance.FocusController.OnInputBackReceived -= _inputListeners[InputType.eBack] as UIFocusController.InputBackReceived;
						break;
					case InputType.eCustom:
						UIScreenViewMgr.Instance.FocusController.OnInputCustomReceived -= _inputListeners[InputType.eCustom] as UIFocusController.InputCustomReceived;
						break;
					case InputType.eGeneric:
						UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= _inputListeners[InputType.eGeneric] as UIFocusController.InputGenericReceived;
						break;
				}
			}
		}

		private void ResetInputListeners()
		{
			for (uint i = (uint)InputType.eCountStart; i < (uint)InputType.eCountEnd; ++i)
			{
				InputType inputType = (InputType)i;
				// ContainsKey is needed because the first call, from Init, runs on an empty
				// dictionary.
				if (_inputListeners.ContainsKey(inputType) && _inputListeners[inputType] != null)
				{
					UnregisterInputListener(inputType);
				}

				_inputListeners[(InputType)i] = null;
			}
		}

		public virtual void Destroy()
		{
			// Listeners are dropped before the object goes away. UnityEngine.Object.Destroy takes
			// effect at the end of the frame. Once uiObject is set to null, Show and Hide do
			// nothing.
			ResetInputListeners();
			UnityEngine.Object.Destroy(uiObject);
			uiObject = null;
		}
	}
}
