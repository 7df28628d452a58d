// Stand-in for Unity's Input (UnityEngine): reads the state EngineInput feeds; Down/Up are true for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Reads every value from state held in EngineInput, and reads mouse buttons as keys counted
	/// from KeyCode.Mouse0.
	/// </summary>
	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool compensateSensors { get; set; } = true;

		public static bool GetButton(string buttonName)
		{
			return EngineInput.s_Buttons.IsHeld(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return EngineInput.s_Buttons.WentDown(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return EngineInput.s_Buttons.WentUp(buttonName);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			// An unknown axis gives 0 here, while Unity throws an ArgumentException for an axis
			// that is not set up.
			return EngineInput.s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetKey(KeyCode key)
		{
			return EngineInput.s_Keys.IsHeld(EngineInput.KeyName(key));
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return EngineInput.s_Keys.WentDown(EngineInput.KeyName(key));
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return EngineInput.s_Keys.WentUp(EngineInput.KeyName(key));
		}

		public static bool GetKey(string name)
		{
			return EngineInput.s_Keys.IsHeld(EngineInput.KeyName(name));
		}

		public static bool GetKeyDown(string name)
		{
			return EngineInput.s_Keys.WentDown(EngineInput.KeyName(name));
		}

		public static bool GetKeyUp(string name)
		{
			return EngineInput.s_Keys.WentUp(EngineInput.KeyName(name));
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static bool anyKey
		{
			get { return EngineInput.s_Keys.AnyHeld() || EngineInput.s_Buttons.AnyHeld(); }
		}

		public static bool anyKeyDown
		{
			get { return EngineInput.s_Keys.AnyDown() || EngineInput.s_Buttons.AnyDown(); }
		}

		public static Vector3 mousePosition
		{
			get { return EngineInput.s_MousePosition; }
		}

		public static Vector2 mouseScrollDelta
		{
			get { return EngineInput.s_MouseScrollDelta; }
		}

		public static bool mousePresent
		{
			// Always true here, unlike Unity, which reports whether a mouse is present.
			get { return true; }
		}

		public static Touch[] touches
		{
			get { return EngineInput.s_Touches.ToArray(); }
		}

		public static int touchCount
		{
			get { return EngineInput.s_Touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return EngineInput.s_Touches[index];
		}

		public static Vector3 acceleration
		{
			get { return EngineInput.s_Acceleration; }
		}

		public static string inputString
		{
			get { return EngineInput.s_InputString; }
		}

		public static void ResetInputAxes()
		{
			EngineInput.s_Axes.Clear();
			EngineInput.s_Buttons.ReleaseAll();
			EngineInput.s_Keys.ReleaseAll();
		}
	}
}
