namespace NativeDialogModes
{
	/// <summary>Enumeration of the different modes</summary>
	public enum eModes
	{
		/// <summary>use dialog mode of webview.</summary>
		WEBVIEW_DIALOG_MODE = 0,
		/// <summary>
		/// use function FASTAPPSWITCH_IPOST_STORY_FEED_DIALOG.
		/// You need user name to use this mode. You can get the
		/// information by NpBasic::GetNpId() or NpBasic::GetOnlineId().
		/// </summary>
		FAST_APP_SWITCH_SHARE_DIALOG = 1,
	};
}
