using UnityEngine;
using GameFramework;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Focus state of a device in the UIFocusController: the focused item, the navigation group it moves in,
	// the sound played when the focus moves, and the device whose focus its inputs drive.
	// </summary>
	// -----------------------------------------------------------------------
	public class FocusData
	{
		public GameObject Focus { get; set; }

		public UINavigation NavGroup { get; set; }

		public UISound.SoundEvent HighlightSound { get; set; }

		public Device DeviceMapping { get; set; }

		/// <summary>
		/// The copy is a new FocusData with the same four values. Setting a property on the copy
		/// leaves the original unchanged.
		/// </summary>
		public FocusData Clone()
		{
			FocusData copy = new FocusData();
			copy.Focus = Focus;
			copy.NavGroup = NavGroup;
			copy.HighlightSound = HighlightSound;
			copy.DeviceMapping = DeviceMapping;
			return copy;
		}
	}
}
