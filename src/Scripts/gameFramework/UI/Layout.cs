/*
 * Base for layouts with margins: once the child bounds are computed, the rectangle grows by the
 * margins on every side. For example, bounds 4,4,100x20 with margins of 4 become 0,0,108x28.
 */
using UnityEngine;

namespace GameFramework.UI
{
	public class Layout : Container
	{
		public Layout(float x, float y) : base(x, y)
		{
		}

		public float Gap { get; set; }

		public float MarginX { get; set; }

		public float MarginY { get; set; }

		protected override void UpdateRect()
		{
			base.UpdateRect();
			X -= MarginX;
			Y -= MarginY;
			Width += MarginX * 2;
			Height += MarginY * 2;
		}
	}
}
