namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Data of a menu button: its id, its text, its description and whether it is locked.
	// </summary>
	// -----------------------------------------------------------------------
	public class CommonButtonData
	{
		public uint Uid { get; set; }

		public string Label { get; set; }

		public string Description { get; set; }

		public bool IsLocked { get; set; }
	}
}
