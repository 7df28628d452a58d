namespace Game
{
	/// <summary>
	/// Contexts of the PopupFlowContextMgr.
	/// </summary>
	public enum PopupContextType : uint
	{
		BasicPopup = (uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
	}
}
