// Stand-in for Unity's GUI (UnityEngine): the immediate-mode GUI calls the files make (no drawing; groups nest).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		private static readonly Stack<Rect> _groups = new Stack<Rect>();

		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, GUIContent content)
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		// Clicked on the frame the left mouse button goes down inside the button (GUI space: y down, inside the open groups).
		public static bool Button(Rect position, GUIContent content)
		{
			if (!enabled || !Input.GetMouseButtonDown(0))
				return false;
			Vector2 point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			foreach (Rect group in _groups)
				point -= new Vector2(group.x, group.y);
			return position.Contains(point);
		}

		public static void BeginGroup(Rect position)
		{
			_groups.Push(position);
		}

		public static void EndGroup()
		{
			if (_groups.Count > 0)
				_groups.Pop();
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			_groups.Push(position);
			return scrollPosition;
		}

		public static void EndScrollView(bool handleScrollWheel)
		{
			EndGroup();
		}
	}
}
