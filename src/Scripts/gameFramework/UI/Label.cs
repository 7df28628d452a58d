/*
 * A text control whose size comes from its text rather than from the constructor arguments. Layout
 * replaces Width and Height with the size that the current GUI skin's label style measures for the
 * content, so any width and height passed in are overwritten.
 */
using UnityEngine;

namespace GameFramework.UI
{
	public class Label : BaseControl
	{
		public Label() : this(0, 0, 0, 0, string.Empty)
		{
		}

		public Label(string text) : this(0, 0, 0, 0, text)
		{
		}

		public Label(float x, float y, float width, float height) : this(x, y, width, height, string.Empty)
		{
		}

		public Label(float x, float y, float width, float height, string text) : base(x, y, width, height)
		{
			_content = new GUIContent();
			Text = text;
		}

		public string Text
		{
			get { return _content.text; }
			set { _content.text = value;}
		}

		public override void Layout()
		{
			Vector2 size = GUI.skin.label.CalcSize(_content);
			Width = size.x;
			Height = size.y;
		}

		protected override void DoRender()
		{
			GUI.Label(Rect, _content);
		}
		
		private GUIContent _content;
	}
}
