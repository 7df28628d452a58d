using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Sits on the UIRoot and gives the screens their inputs: for each local device it keeps the focused item and
	// the navigation group the focus moves in, moves the focus with the directional inputs, presses and releases
	// the focused item with the select input, and sends the select, back and other UI inputs to the listeners.
	// Inputs are read from the engine buttons and from the InputManagerAbstractionLayer (touch).
	// </summary>
	// -----------------------------------------------------------------------
	public class UIFocusController : MonoBehaviour
	{
		/// <summary>
		/// UI inputs, in the order of InputUtils.eInput; values past Start index the other inputs of InputUtils.eInput.
		/// </summary>
		public enum GenericInputs
		{
			/// <summary>
			/// The values index InputNames, so their order must match InputUtils.eInput.
			/// ProcessGenericInputs also walks the values past InputsCountEnd, up to
			/// InputNames.Length.
			/// </summary>
			InputsCountStart = 0,
			Select = InputsCountStart,
			Back,
			Action1,
			Action2,
			LeftBumper,
			RightBumper,
			Start,
			InputsCountEnd
		}

		/// <summary>
		/// The input of each value of GenericInputs.
		/// </summary>
		public static readonly InputUtils.eInput[] InputNames = (InputUtils.eInput[])Enum.GetValues(typeof(InputUtils.eInput));

		public delegate void InputSelectReceived(bool isDown, Device device);
		public delegate void InputBackReceived(bool isDown, Device device);
		public delegate void InputCustomReceived(GenericInputs input, bool isDown, Device device);
		public delegate void InputGenericReceived(GenericInputs input, bool isDown, Device device);

		public event InputSelectReceived OnInputSelectReceived;
		public event InputBackReceived OnInputBackReceived;
		public event InputCustomReceived OnInputCustomReceived;
		public event InputGenericReceived OnInputGenericReceived;

		/// <summary>
		/// Raised when the application is paused (true) or resumed (false).
		/// </summary>
		public event Action<bool, Device> OnPause;

		/// <summary>
		/// _lastQuadrants and _pressedFocus are sized by this count and indexed by the input
		/// device. _focusData is indexed by the mapped device, which may be the AI.
		/// </summary>
		private const int kDeviceCount = (int)Device.LocalUserCount;

		// The local devices and the AI device: the screens also move the focus of the AI as it makes its choices.
		private const int kFocusCount = (int)Device.Ai + 1;

		private FocusData[] _focusData;
		private InputUtils.eInputQuadrant[] _lastQuadrants;
		private bool _isActive;

		// The focus and the handlers each input's press reached, by device: a release counts only where its press began.
		private GameObject[] _pressedFocus;
		private Dictionary<string, Delegate> _pressReceivers;

		// *******************************************
		// MONOBEHAVIOUR
		// *******************************************

		private void Awake()
		{
			InputUtils.Initialize();

			_focusData = new FocusData[kFocusCount];
			_lastQuadrants = new InputUtils.eInputQuadrant[kDeviceCount];
			_pressedFocus = new GameObject[kDeviceCount];
			_pressReceivers = new Dictionary<string, Delegate>();
			for (int i = 0; i < kFocusCount; ++i)
			{
				_focusData[i] = new FocusData();
				_focusData[i].DeviceMapping = (Device)i;
				_focusData[i].HighlightSound = UISound.SoundEvent.eGeneric;
			}
			for (int i = 0; i < kDeviceCount; ++i)
			{
				_lastQuadrants[i] = InputUtils.eInputQuadrant.None;
			}
			// Nothing is handled until Activate.
			_isActive = false;
		}

		private void Update()
		{
			// The _isActive test in the loop, and again inside each step, stops the rest of the
			// frame as soon as a handler calls Deactivate.
			if (!InputManagerAbstractionLayer.Instance.InputsEnabled)
			{
				return;
			}

			for (Device device = Device.UnityInputDevice1; (int)device < kDeviceCount && _isActive; ++device)
			{
				// The device's own inputs are read, but they move the focus of the device it is
				// mapped to.
				Device mappedDevice = _focusData[(int)device].DeviceMapping;

				ProcessNavigation(device, mappedDevice);
				ProcessSelect(device, mappedDevice);
				ProcessBack(device, mappedDevice);
				ProcessGenericInputs(device, mappedDevice);
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if (OnPause != null)
			{
				// The pause is sent with the first device only.
				OnPause(pause, Device.UnityInputDevice1);
			}
		}

		// *******************************************
		// PUBLIC FUNCTIONS
		// *******************************************

		/// <summary>
		/// Lets the inputs reach the focus and the listeners.
		/// </summary>
		public void Activate()
		{
			_isActive = true;
		}

		/// <summary>
		/// Stops handling the inputs.
		/// </summary>
		public void Deactivate()
		{
			_isActive = false;
		}

		/// <summary>
		/// Focuses the item for the device (null removes the focus); the highlight sound plays unless silent.
		/// </summary>
		public void SetFocus(GameObject focus, Device device, bool silent = false)
		{
			FocusData data = _focusData[(int)device];
			GameObject previousFocus = data.Focus;

			// Nothing focused (as a touch screen wants), the group keeps its item for a pad direction to start from.
			if (data.NavGroup != null && focus != null)
			{
				data.NavGroup.SetCurrentFocusItem(focus);
			}

			// The group was synced above even when the focus doesn't change.
			if (previousFocus == focus)
			{
				return;
			}

			// The new focus is stored before the notifications, so handlers calling GetFocus see
			// the new item. The old item is unfocused before the new one is focused.
			data.Focus = focus;

			if (previousFocus != null)
			{
				UIEventDeviceListener previousListener = previousFocus.GetComponent<UIEventDeviceListener>();
				if (previousListener != null)
				{
					previousListener.NotifyUnfocused(device);
				}
			}

			if (focus != null)
			{
				UIEventDeviceListener listener = focus.GetComponent<UIEventDeviceListener>();
				if (listener != null)
				{
					listener.NotifyFocused(device);
				}

				if (!silent)
				{
					UISound.Play(UISound.SoundType.eHighlight, data.HighlightSound);
				}
			}
		}

		/// <summary>
		/// Focuses the item for the first device (the touch device).
		/// </summary>
		public void SetFocus(GameObject focus, bool silent)
		{
			SetFocus(focus, Device.UnityInputDevice1, silent);
		}

		public GameObject GetFocus(Device device)
		{
			return _focusData[(int)device].Focus;
		}

		/// <summary>
		/// Sets the items the focus of the device moves in with the directional inputs.
		/// </summary>
		public void SetFocusGroup(List<List<GameObject>> map, Device device, UINavigation.eLoopType loopType = UINavigation.eLoopType.None, UISound.SoundEvent highlightSound = UISound.SoundEvent.eGeneric)
		{
			FocusData data = _focusData[(int)device];
			data.NavGroup = new UINavigation(map, loopType);
			// A new group starts from the current focus, which may be null.
			data.NavGroup.SetCurrentFocusItem(data.Focus);
			data.HighlightSound = highlightSound;
		}

		/// <summary>
		/// Sets the focus group of the first device (the touch device).
		/// </summary>
		public void SetFocusGroup(List<List<GameObject>> map, UINavigation.eLoopType loopType, UISound.SoundEvent highlightSound)
		{
			SetFocusGroup(map, Device.UnityInputDevice1, loopType, highlightSound);
		}

		public void ResetFocusGroup(Device device)
		{
			_focusData[(int)device].NavGroup = null;
		}

		/// <summary>
		/// Makes the inputs of the device drive the focus of the mapped device.
		/// </summary>
		public void SetDeviceMapping(Device device, Device mappedDevice)
		{
			_focusData[(int)device].DeviceMapping = mappedDevice;
		}

		public void ResetDevicesMapping()
		{
			// Only the local devices are reset; the AI keeps its mapping.
			for (int i = 0; i < kDeviceCount; ++i)
			{
				_focusData[i].DeviceMapping = (Device)i;
			}
		}

		/// <summary>
		/// A copy of the focus state of the device, or null when it has neither focus nor focus group.
		/// </summary>
		public FocusData GetCurrentFocusData(Device device)
		{
			FocusData data = _focusData[(int)device];
			if (data.Focus == null && data.NavGroup == null)
			{
				return null;
			}
			return data.Clone();
		}

		// *******************************************
		// INPUTS
		// *******************************************

		private static bool IsInputDown(InputUtils.eInput input, Device device)
		{
			return InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(input, (int)device));
		}

		private static bool IsInputUp(InputUtils.eInput input, Device device)
		{
			return InputManagerAbstractionLayer.Instance.GetButtonUp(InputUtils.GetInputName(input, (int)device));
		}

		private void ProcessNavigation(Device device, Device mappedDevice)
		{
			InputUtils.eInputQuadrant quadrant = InputUtils.GetInputQuadrant((int)device);
			InputUtils.eInputQuadrant lastQuadrant = _lastQuadrants[(int)device];
			// The quadrant is stored before the group check. A direction held while no group is
			// set therefore doesn't move the focus once a group appears.
			_lastQuadrants[(int)device] = quadrant;

			FocusData data = _focusData[(int)mappedDevice];
			// The focus moves once per change of direction. Holding Up moves one step; Up moves
			// again only after going back to None or to another direction.
			if (quadrant == lastQuadrant || quadrant == InputUtils.eInputQuadrant.None || data.NavGroup == null)
			{
				return;
			}

			UINavigation navGroup = data.NavGroup;
			switch (quadrant)
			{
				case InputUtils.eInputQuadrant.Up:
					navGroup.NavigateUp();
					break;
				case InputUtils.eInputQuadrant.Down:
					navGroup.NavigateDown();
					break;
				case InputUtils.eInputQuadrant.Left:
					navGroup.NavigateLeft();
					break;
				case InputUtils.eInputQuadrant.Right:
					navGroup.NavigateRight();
					break;
			}

			// Not silent: each step plays the group's highlight sound.
			SetFocus(navGroup.GetCurrentFocusItem(), mappedDevice, false);
		}

		private void ProcessSelect(Device device, Device mappedDevice)
		{
			if (!_isActive)
			{
				return;
			}

			bool isDown = IsInputDown(InputUtils.eInput.UI_Select, device);
			bool isUp = IsInputUp(InputUtils.eInput.UI_Select, device);
			if (!isDown && !isUp)
			{
				return;
			}

			GameObject focus = _focusData[(int)mappedDevice].Focus;
			UIEventDeviceListener listener = focus != null ? focus.GetComponent<UIEventDeviceListener>() : null;

			if (isDown)
			{
				// Kept per input device: the release notifies the item only if it is still the
				// item that was pressed.
				_pressedFocus[(int)device] = focus;
				if (listener != null)
				{
					listener.NotifyPressed(mappedDevice);
				}
				InputSelectReceived receivers = Receivers(OnInputSelectReceived, GenericInputs.Select, true, device);
				if (receivers != null)
				{
					receivers(true, mappedDevice);
				}
			}

			// A press handler that calls Deactivate blocks a release in the same frame.
			if (isUp && _isActive)
			{
				if (listener != null && focus == _pressedFocus[(int)device])
				{
					listener.NotifyReleased(mappedDevice);
				}
				_pressedFocus[(int)device] = null;
				InputSelectReceived receivers = Receivers(OnInputSelectReceived, GenericInputs.Select, false, device);
				if (receivers != null)
				{
					receivers(false, mappedDevice);
				}
			}
		}

		private void ProcessBack(Device device, Device mappedDevice)
		{
			if (!_isActive || OnInputBackReceived == null)
			{
				return;
			}

			if (IsInputDown(InputUtils.eInput.UI_Back, device))
			{
				// The handlers are non-null here, and a press returns them unchanged.
				Receivers(OnInputBackReceived, GenericInputs.Back, true, device)(true, mappedDevice);
			}
			if (IsInputUp(InputUtils.eInput.UI_Back, device) && _isActive)
			{
				InputBackReceived receivers = Receivers(OnInputBackReceived, GenericInputs.Back, false, device);
				if (receivers != null)
				{
					receivers(false, mappedDevice);
				}
			}
		}

		private void ProcessGenericInputs(Device device, Device mappedDevice)
		{
			// Starts past Select, which ProcessSelect handles. Back is sent here again, to the
			// generic listeners, as well as by ProcessBack.
			for (GenericInputs input = GenericInputs.Back; (int)input < InputNames.Length && _isActive; ++input)
			{
				InputUtils.eInput inputName = InputNames[(int)input];
				if (IsInputDown(inputName, device))
				{
					DispatchInput(input, true, device, mappedDevice);
				}
				if (IsInputUp(inputName, device) && _isActive)
				{
					DispatchInput(input, false, device, mappedDevice);
				}
			}
		}

		// The UI inputs go to the generic listeners, the inputs past them to the custom listeners.
		private void DispatchInput(GenericInputs input, bool isDown, Device device, Device mappedDevice)
		{
			// Start still goes to the generic listeners; InputsCountEnd and later values go to the
			// custom ones.
			if (input < GenericInputs.InputsCountEnd)
			{
				InputGenericReceived receivers = Receivers(OnInputGenericReceived, input, isDown, device);
				if (receivers != null)
				{
					receivers(input, isDown, mappedDevice);
				}
			}
			else
			{
				InputCustomReceived receivers = Receivers(OnInputCustomReceived, input, isDown, device);
				if (receivers != null)
				{
					receivers(input, isDown, mappedDevice);
				}
			}
		}

		// On a press, the handlers of the event, kept for the release; on a release, those of them still listening:
		// the release of a press that opened another screen doesn't reach that screen's handlers.
		private T Receivers<T>(T handlers, GenericInputs input, bool isDown, Device device) where T : Delegate
		{
			// The key joins delegate type, input and device. The back and generic receivers of
			// Back are therefore kept apart.
			string key = typeof(T).Name + input + device;
			if (isDown)
			{
				// A second press before the release overwrites the kept handlers.
				_pressReceivers[key] = handlers;
				return handlers;
			}

			Delegate pressed;
			_pressReceivers.TryGetValue(key, out pressed);
			// The entry is removed on release, so each press matches one release. A release with
			// no kept press reaches nobody.
			_pressReceivers.Remove(key);
			if (handlers == null || pressed == null)
			{
				return null;
			}
			Delegate[] pressedHandlers = pressed.GetInvocationList();
			// Keeps the current handlers that were also present at the press: with A at the press
			// and A and B at the release, only A is called. No match gives an empty array, which
			// Delegate.Combine turns into null.
			return (T)Delegate.Combine(Array.FindAll(handlers.GetInvocationList(), handler => Array.IndexOf(pressedHandlers, handler) >= 0));
		}
	}
}
