/*
 * Places children left to right at Y equal to MarginY: with MarginX 2, Gap 3 and widths 10 and 20,
 * they go to X 2 and X 15.
 */
using UnityEngine;

namespace GameFramework.UI
{
	public class HLayout : Layout
	{
		public HLayout(float x, float y) : base(x, y)
		{
		}

		protected override void DoLayout()
		{
			base.DoLayout();
			float x = MarginX;
			foreach (var control in Controls) {
				control.X = x;
				control.Y = MarginY;
				x += control.Width + Gap;
			}
		}
	}
}
