/*
 * A control that owns a list of child controls, draws them inside a GUI group and sizes itself to
 * their combined bounds. Layout runs in a fixed order. Each child lays itself out first so its
 * size is known, then subclasses position the children in DoLayout, and then UpdateRect recomputes
 * this container's rectangle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework.UI
{
	public class Container : BaseControl
	{
		public Container(float x, float y) : base(x, y, 0, 0)
		{
		}

		protected List<BaseControl> Controls
		{
			get { return _controls; }
			private set { _controls = value; }
		}

		public override void Dispose()
		{
			RemoveAll();
			Controls = null;
			base.Dispose();
		}

		protected override void DoRender()
		{
			// BeginGroup makes the children draw relative to this container's Rect.
			GUI.BeginGroup(Rect);
			Controls.ForEach(delegate(BaseControl c) { c.Render(); });
			GUI.EndGroup();
		}

		public void Add(params BaseControl[] controls)
		{
			foreach (var n in controls)
				Add(n);
		}

		public virtual void Add(BaseControl control)
		{
			Controls.Add(control);
		}

		public virtual void Remove(BaseControl control)
		{
			Controls.Remove(control);
			// Removing a control also disposes it, because the container owns its children.
			control.Dispose();
		}

		public void RemoveAll()
		{
			Controls.ForEach(delegate(BaseControl c) { c.Dispose(); });
			Controls.Clear();
		}

		public sealed override void Layout()
		{
			Controls.ForEach(delegate(BaseControl c) { c.Layout(); });
			DoLayout();
			UpdateRect();
		}

		protected virtual void DoLayout()
		{
		}

		protected virtual void UpdateRect()
		{
			// Children at (10,5) with size 20x10 and at (40,0) with size 5x30 give X=10, Y=0,
			// Width=35 and Height=30. With no children only the size is zeroed, and X and Y are
			// kept.
			if (Controls.Count > 0) {
				var min = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
				var max = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
				foreach (var control in Controls) {
					min.x = Mathf.Min(min.x, control.X);
					min.y = Mathf.Min(min.y, control.Y);
					max.x = Mathf.Max(max.x, control.X + control.Width);
					max.y = Mathf.Max(max.y, control.Y + control.Height);
				}
				X = min.x;
				Y = min.y;
				Width = max.x - min.x;
				Height = max.y - min.y;
			} else {
				Width = 0;
				Height = 0;
			}
		}

		private List<BaseControl> _controls = new List<BaseControl>();
	}
}
