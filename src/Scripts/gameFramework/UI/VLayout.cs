/*
 * Stacks children top to bottom and adds navigation that moves a selection among them. The
 * selected child gets the first chance to handle each move.
 */
using UnityEngine;

namespace GameFramework.UI
{
	public class VLayout : Layout
	{
		public VLayout(float x, float y) : base(x, y)
		{
		}
		
		protected override void DoLayout()
		{
			base.DoLayout();
			// With MarginY 0, Gap 5 and heights 10 and 20, the children go to Y 0 and Y 15.
			float y = MarginY;
			foreach (var control in Controls) {
				control.X = MarginX;
				control.Y = y;
				y += control.Height + Gap;
			}
		}
		
		#region INavigatable
		public override bool OnUp()
		{
			// Moves up only when the selected child did not handle the move and a row above
			// exists, and returns whether anything handled it.
			bool ret = Selected != null && Selected.OnUp();
			if (!ret && SelectedIndex > 0) {
				SelectedIndex--;
				ret = true;
			}
			return ret;
		}
		
		public override bool OnDown()
		{
			bool ret = Selected != null && Selected.OnDown();
			if (!ret && SelectedIndex < Controls.Count -1) {
				SelectedIndex++;
				ret = true;
			}
			return ret;
		}
		
		public override void OnEnter()
		{
			if (Selected != null) {
				if (Selected is Button) {
					(Selected as Button).Click();
				} else if (Selected is GameFramework.debug.INavigatable) {
					Selected.OnEnter();
				}
			}
		}
		
		public override void OnFocus()
		{
			// Selects the first child; with no children, Selected stays null and no child gets
			// focus.
			SelectedIndex = 0;
		}
		
		public override void OnUnfocus()
		{
			SelectedIndex = -1;
		}
		#endregion
		
		private IControl Selected
		{
			get {
				IControl ret = null;
				if (SelectedIndex >= 0 && SelectedIndex < Controls.Count) {
					ret = Controls[SelectedIndex];
				}
				return ret;
			}
		}
		
		/// <summary>
		/// A value of -1 means no selection. The setter takes focus from the old child before
		/// giving it to the new one, and does nothing when the index is unchanged.
		/// </summary>
		private int SelectedIndex
		{
			get {
				return _selectedIndex;
			}
			set {
				if (SelectedIndex != value) {
					if (Selected != null) {
						Selected.OnUnfocus();
					}
					_selectedIndex = value;
					if (Selected != null) {
						Selected.OnFocus();
					}
				}
			}
		}
		
		private int _selectedIndex = -1;
	}
}
