using UnityEngine;
using GameFramework.debug;

namespace GameFramework.UI
{		
	/// <summary>
	/// A navigatable control; position and size change through X, Y, Width and Height, since Rect
	/// has no setter.
	/// </summary>
	public interface IControl : INavigatable
	{       
        void Layout();

		void Render();

        float X { get; set; }
        
		float Y { get; set; }
        
		float Width { get; set; }

        float Height { get; set; }

        // Don't provide setter, if you want to set the size and position use the setRect method.
        Rect Rect { get; }

        bool Visible { get; set; }

        bool HasFocus { get; set; }
	}
}
