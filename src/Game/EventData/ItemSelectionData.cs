using GameFramework;

namespace Game.EventData
{
	// -----------------------------------------------------------------------
	// <summary>
	// Data of a UIEventID.eItemSelection event: the selected item and the device that selected it.
	// </summary>
	// -----------------------------------------------------------------------
	public class ItemSelectionData
	{
		/// <summary>
		/// Object is untyped, so the receiver casts it to the item type it expects.
		/// </summary>
		public ItemSelectionData(Device device, object obj)
		{
			Device = device;
			Object = obj;
		}

		/// <summary>
		/// The device that selected the item.
		/// </summary>
		public Device Device { get; private set; }

		/// <summary>
		/// The selected item.
		/// </summary>
		public object Object { get; private set; }
	}
}
