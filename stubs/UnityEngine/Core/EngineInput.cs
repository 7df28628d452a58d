// Part of the Unity stand-in (UnityEngine): the host's input feed. Events queued here take effect at the start of the
// next EngineLoop.RunFrame (one edge per button/key/finger per frame), so Input.GetButtonDown etc. see them for that frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineInput
	{
		// Held/down/up state of named buttons or keys.
		internal sealed class ButtonSet
		{
			readonly HashSet<string> m_Held = new HashSet<string>();
			readonly HashSet<string> m_Down = new HashSet<string>();
			readonly HashSet<string> m_Up = new HashSet<string>();

			internal bool IsHeld(string name) { return m_Held.Contains(name); }
			internal bool WentDown(string name) { return m_Down.Contains(name); }
			internal bool WentUp(string name) { return m_Up.Contains(name); }
			internal bool AnyHeld() { return m_Held.Count > 0; }
			internal bool AnyDown() { return m_Down.Count > 0; }

			internal void ClearEdges()
			{
				m_Down.Clear();
				m_Up.Clear();
			}

			internal void Set(string name, bool pressed)
			{
				if (pressed && m_Held.Add(name))
					m_Down.Add(name);
				else if (!pressed && m_Held.Remove(name))
					m_Up.Add(name);
			}

			internal void ReleaseAll()
			{
				m_Held.Clear();
				ClearEdges();
			}
		}

		sealed class InputEvent
		{
			internal string Channel;
			internal Action Apply;
		}

		internal static readonly ButtonSet s_Buttons = new ButtonSet();
		internal static readonly ButtonSet s_Keys = new ButtonSet();
		internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		internal static readonly List<Touch> s_Touches = new List<Touch>();
		internal static Vector3 s_MousePosition;
		internal static Vector2 s_MouseScrollDelta;
		internal static Vector3 s_Acceleration = new Vector3(0f, 0f, -1f);
		internal static string s_InputString = "";
		static string s_PendingText = "";
		static readonly List<InputEvent> s_Queue = new List<InputEvent>();

		// ---- Buttons (Input.GetButton names, e.g. "UI_Action1_C0") ----

		public static void PressButton(string buttonName)
		{
			Enqueue("button:" + buttonName, () => s_Buttons.Set(buttonName, true));
		}

		public static void ReleaseButton(string buttonName)
		{
			Enqueue("button:" + buttonName, () => s_Buttons.Set(buttonName, false));
		}

		// Press in the next frame, release in the frame after.
		public static void TapButton(string buttonName)
		{
			PressButton(buttonName);
			ReleaseButton(buttonName);
		}

		// ---- Keys (mouse buttons are KeyCode.Mouse0..6) ----

		public static void PressKey(KeyCode key)
		{
			string name = KeyName(key);
			Enqueue("key:" + name, () => s_Keys.Set(name, true));
		}

		public static void ReleaseKey(KeyCode key)
		{
			string name = KeyName(key);
			Enqueue("key:" + name, () => s_Keys.Set(name, false));
		}

		public static void TapKey(KeyCode key)
		{
			PressKey(key);
			ReleaseKey(key);
		}

		// Text typed this frame (Input.inputString).
		public static void TypeText(string text)
		{
			s_PendingText += text;
		}

		// ---- Axes, mouse, sensors ----

		public static void SetAxis(string axisName, float value)
		{
			Enqueue("axis:" + axisName, () => s_Axes[axisName] = value);
		}

		public static void SetMousePosition(Vector3 position)
		{
			Enqueue("mouse", () => s_MousePosition = position);
		}

		public static void SetMouseScroll(Vector2 delta)
		{
			Enqueue("scroll", () => s_MouseScrollDelta = delta);
		}

		public static void SetAcceleration(Vector3 acceleration)
		{
			s_Acceleration = acceleration;
		}

		// ---- Touches ----

		public static void BeginTouch(int fingerId, Vector2 position)
		{
			SetTouch(fingerId, TouchPhase.Began, position);
		}

		public static void MoveTouch(int fingerId, Vector2 position)
		{
			SetTouch(fingerId, TouchPhase.Moved, position);
		}

		public static void EndTouch(int fingerId, Vector2 position)
		{
			SetTouch(fingerId, TouchPhase.Ended, position);
		}

		// A whole tap: Began in the next frame, Ended in the frame after.
		public static void Tap(int fingerId, Vector2 position)
		{
			BeginTouch(fingerId, position);
			EndTouch(fingerId, position);
		}

		public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			Enqueue("touch:" + fingerId, () => ApplyTouch(fingerId, phase, position));
		}

		static void ApplyTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			int index = s_Touches.FindIndex(t => t.fingerId == fingerId);
			Touch touch = index >= 0 ? s_Touches[index] : new Touch();
			touch.fingerId = fingerId;
			touch.deltaPosition = index >= 0 && phase != TouchPhase.Began ? position - touch.position : Vector2.zero;
			touch.position = position;
			touch.rawPosition = position;
			touch.deltaTime = Time.unscaledDeltaTime;
			touch.phase = phase;
			// Each Began sets tapCount to 1 in this stub, so quick repeated taps with the same
			// finger never count up as they do in Unity.
			if (phase == TouchPhase.Began)
				touch.tapCount = 1;
			if (index >= 0)
				s_Touches[index] = touch;
			else
				s_Touches.Add(touch);
		}

		// ---- Frame ----

		static void Enqueue(string channel, Action apply)
		{
			InputEvent e = new InputEvent();
			e.Channel = channel;
			e.Apply = apply;
			s_Queue.Add(e);
		}

		// Start of a frame: last frame's edges end, queued events apply (one per channel; the rest wait a frame).
		internal static void BeginFrame()
		{
			s_Buttons.ClearEdges();
			s_Keys.ClearEdges();
			s_MouseScrollDelta = Vector2.zero;
			s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < s_Touches.Count; i++)
			{
				Touch t = s_Touches[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				t.deltaTime = Time.unscaledDeltaTime;
				s_Touches[i] = t;
			}
			s_InputString = s_PendingText;
			s_PendingText = "";

			HashSet<string> used = new HashSet<string>();
			List<InputEvent> waiting = new List<InputEvent>();
			foreach (InputEvent e in s_Queue)
			{
				if (used.Contains(e.Channel))
				{
					waiting.Add(e);
					continue;
				}
				used.Add(e.Channel);
				e.Apply();
			}
			s_Queue.Clear();
			s_Queue.AddRange(waiting);
		}

		// True while queued input has not been applied yet.
		public static bool HasPendingInput
		{
			get { return s_Queue.Count > 0 || s_PendingText.Length > 0; }
		}

		public static void Reset()
		{
			s_Buttons.ReleaseAll();
			s_Keys.ReleaseAll();
			s_Axes.Clear();
			s_Touches.Clear();
			s_Queue.Clear();
			s_MousePosition = Vector3.zero;
			s_MouseScrollDelta = Vector2.zero;
			s_Acceleration = new Vector3(0f, 0f, -1f);
			s_InputString = "";
			s_PendingText = "";
		}

		// ---- Key names ----

		internal static string KeyName(KeyCode key)
		{
			return key.ToString();
		}

		// Unity's key name strings ("a", "escape", "left shift", "up", "mouse 0", "joystick button 3", "1") to KeyCode names.
		internal static string KeyName(string name)
		{
			string n = (name ?? "").Trim().ToLowerInvariant();
			switch (n)
			{
				case "up": return KeyCode.UpArrow.ToString();
				case "down": return KeyCode.DownArrow.ToString();
				case "left": return KeyCode.LeftArrow.ToString();
				case "right": return KeyCode.RightArrow.ToString();
				case "enter": return KeyCode.KeypadEnter.ToString();
				case "left ctrl": return KeyCode.LeftControl.ToString();
				case "right ctrl": return KeyCode.RightControl.ToString();
			}
			if (n.Length == 1 && char.IsDigit(n[0]))
				return "Alpha" + n;
			KeyCode code;
			if (Enum.TryParse(n.Replace(" ", ""), true, out code))
				return code.ToString();
			return n;
		}
	}
}
