/*
 * Draws a titled box over its rectangle and holds no children; the constructor sets Title, which
 * otherwise defaults to empty.
 */
using UnityEngine;

namespace GameFramework.UI
{
	public class Panel : BaseControl
	{
		public Panel(float x, float y, float width, float height, string title) : base(x, y, width, height)
		{
			Title = title;
		}
		
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		protected override void DoRender()
		{
			GUI.Box(Rect, Title);
		}
		
		private string _title = string.Empty;
	}
}
