/*
 * Wraps one control in a GUI scroll area whose content size is that control's Rect, so Control
 * must be set before Layout or Render.
 */
using UnityEngine;

namespace GameFramework.UI
{
	public class ScrollView : BaseControl
	{
		public ScrollView(float x, float y, float width, float height) : base(x, y, width, height)
		{
		}

		public IControl Control { get; set; }

		public override void Layout()
		{
			Control.Layout();
		}

		protected override void DoRender()
		{
			position = GUI.BeginScrollView(Rect, position, Control.Rect);
			Control.Render();
			GUI.EndScrollView(true);
		}

		/// <summary>
		/// Keeps the scroll offset between frames.
		/// </summary>
		private Vector2 position;
	}
}
