/*
 * Immediate-mode GUI button that raises Clicked when pressed with the pointer in DoRender or
 * entered through navigation.
 */
using System;
using UnityEngine;

namespace GameFramework.UI
{
	public class Button : BaseControl
	{
		public Button(float x, float y, float width, float height, string text) : base(x, y, width, height)
		{
			_content = new GUIContent(text);
		}

		public event Action<Button> Clicked = delegate { };

		public void Click()
		{
			Clicked(this);
		}

		public override void OnEnter()
		{
			Click();
		}

		public override void Layout()
		{
			// Takes the size the skin's button style needs for the text, replacing the given width
			// and height.
			Vector2 size = GUI.skin.button.CalcSize(_content);
			Width = size.x;
			Height = size.y;
		}

		protected override void DoRender()
		{
			if (GUI.Button(Rect, _content)) {
				Click();
			}
		}

		private GUIContent _content;
	}
}
