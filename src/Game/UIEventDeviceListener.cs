using UnityEngine;
using GameFramework;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Listener of the focus and press events the UIFocusController sends to an item, with the device that caused them.
	// </summary>
	// -----------------------------------------------------------------------
	public class UIEventDeviceListener : MonoBehaviour
	{
		public delegate void DeviceDelegate(GameObject go, Device device);

		/// <summary>
		/// These are public fields: assigning with = drops every handler added before, while +=
		/// keeps them.
		/// </summary>
		public DeviceDelegate onItemFocused;
		public DeviceDelegate onItemUnfocused;
		public DeviceDelegate onItemPressed;
		public DeviceDelegate onItemReleased;

		/// <summary>
		/// The listener of the item, added to it when it has none.
		/// </summary>
		public static UIEventDeviceListener Get(GameObject go)
		{
			// The item's existing listener is reused, so every caller of Get shares one listener
			// per item.
			UIEventDeviceListener listener = go.GetComponent<UIEventDeviceListener>();
			if (listener == null)
			{
				listener = go.AddComponent<UIEventDeviceListener>();
			}
			return listener;
		}

		public void NotifyFocused(Device device)
		{
			// With no handler, a notification does nothing.
			if (onItemFocused != null)
			{
				onItemFocused(gameObject, device);
			}
		}

		public void NotifyUnfocused(Device device)
		{
			if (onItemUnfocused != null)
			{
				onItemUnfocused(gameObject, device);
			}
		}

		public void NotifyPressed(Device device)
		{
			if (onItemPressed != null)
			{
				onItemPressed(gameObject, device);
			}
		}

		public void NotifyReleased(Device device)
		{
			if (onItemReleased != null)
			{
				onItemReleased(gameObject, device);
			}
		}
	}
}
