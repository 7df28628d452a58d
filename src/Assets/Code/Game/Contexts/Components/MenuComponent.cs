using GFAsyncLib;
using GFContextLib;
using Game;
using GameFramework;

namespace Game
{
	/// <summary>
	/// The screen of a menu context: created on the context's UI layer when the context loads, shown when it enters,
	/// focused and unfocused with it, hidden when it leaves and destroyed when it unloads.
	/// </summary>
	public class MenuComponent : GFContextComponent
	{
		private string _uiLayerName;
		private UIScreenID _uiScreenId;

		public MenuComponent(string uiLayerName, UIScreenID uiScreenId)
			: base(new ActionTaskCount(1, 1, 1, 1, 1, 1))
		{
			_uiLayerName = uiLayerName;
			_uiScreenId = uiScreenId;
		}

		protected override GFAsyncTask Load(uint aActionTask)
		{
			UIScreenViewMgr.Instance.CreateScreen(_uiScreenId, _uiLayerName);
			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Unload(uint aActionTask)
		{
			UIScreenViewMgr.Instance.DestroyScreen(_uiScreenId);
			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			// The screen takes the focus before it shows, so the input listeners it adds when shown are registered once.
			UIScreenView screen = UIScreenViewMgr.Instance.GetScreen(_uiScreenId);
			if (screen != null && !screen.HasFocus && Context.FocusStatus == GFContextFocusStatus.eFocused)
			{
				UIScreenViewMgr.Instance.FocusScreen(_uiScreenId);
			}

			UIScreenViewMgr.Instance.EnterScreen(_uiScreenId, GetPrimaryDevice());
			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			UIScreenViewMgr.Instance.LeaveScreen(_uiScreenId);
			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Unfocus(uint aActionTask)
		{
			UIScreenViewMgr.Instance.UnfocusScreen(_uiScreenId);
			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Focus(uint aActionTask)
		{
			UIScreenViewMgr.Instance.FocusScreen(_uiScreenId);
			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// The device the context was entered with (alone or first of the user data), else the device of the main user.
		/// </summary>
		private Device GetPrimaryDevice()
		{
			object userData = Context.UserData;
			if (userData is Device)
			{
				return (Device)userData;
			}

			object[] userDataArray = userData as object[];
			if (userDataArray != null && userDataArray.Length > 0 && userDataArray[0] is Device)
			{
				return (Device)userDataArray[0];
			}

			// Before the main user is signed in, the screen belongs to the keyboard/pad of the main user.
			User mainUser = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
			return mainUser != null ? mainUser.Device : Device.UnityInputDevice1;
		}
	}
}
