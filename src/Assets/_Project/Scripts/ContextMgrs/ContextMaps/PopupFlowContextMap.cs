namespace Game
{
	/// <summary>
	/// Main contexts of the popup flow, as uids of the PopupFlowContextMgr.
	/// </summary>
	public static class PopupFlowContextMap
	{
		public enum eMainContext : uint
		{
			Reminder = (uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
		}
	}
}
