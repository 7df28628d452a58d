using UnityEngine;
using GameFramework.debug;

namespace GameFramework.UI
{
	public abstract class BaseControl : IControl
	{
		public BaseControl(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			Visible = true;
		}

		public float X { get; set; }

		public float Y { get; set; }

		public float Width { get; set; }

		public float Height { get; set; }

		public Rect Rect
		{
			get { return new Rect(X, Y, Width, Height); }
		}

		public bool Visible { get; set; }

		public bool HasFocus { get; set; }

		public virtual void Dispose()
		{
			if (HasFocus) {
				OnUnfocus();
			}
		}

		// A control of fixed size keeps the rectangle it was given; the others measure themselves.
		public virtual void Layout()
		{
		}

		public void Render()
		{
			if (Visible) {
				DoRender();
			}
		}

		protected abstract void DoRender();

		#region INavigatable
		public virtual void OnFocus()
		{
			HasFocus = true;
		}

		public virtual void OnUnfocus()
		{
			HasFocus = false;
		}

		// A single control has nothing to move through: the navigation goes on to its container.
		public virtual bool OnUp()
		{
			return false;
		}

		public virtual bool OnDown()
		{
			return false;
		}

		public virtual bool OnLeft()
		{
			return false;
		}

		public virtual bool OnRight()
		{
			return false;
		}

		// Only the controls that act (buttons, pages) do something when selected.
		public virtual void OnEnter()
		{
		}
		#endregion
	}
}
