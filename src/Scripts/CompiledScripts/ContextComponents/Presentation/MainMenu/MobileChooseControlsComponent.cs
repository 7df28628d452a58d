namespace Game
{
    public class MobileChooseControlsComponent : GFContextLib.GFContextComponent
    {
        public MobileChooseControlsComponent()
             : base(new GFContextLib.GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
        }

        private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

        /**
        * @brief System Entry
        */
        override protected GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            UIScreenFactory.MobileChooseControlsMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }

        /**
        * @brief System Leave
        */
        override protected GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.MobileChooseControlsMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }

        /**
         * Handle UI callbacks: the user plays with the classic (buttons) or the touch controls; the choice is saved
         * with his options, and the flow goes back to where it came from.
         */
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eClassicInput:
                    ChooseControls(eMobileControlType.Hardcore, (GameFramework.Device)obj);
                    break;

                case UIEventID.eTouchInput:
                    ChooseControls(eMobileControlType.Natural, (GameFramework.Device)obj);
                    break;

                default:
                    break;
            }
        }

        private void ChooseControls(eMobileControlType controlType, GameFramework.Device device)
        {
            User user = GlobalData.Session.MainUser;
            user.Options.MobileControlType = controlType;
            user.SaveOptionsData();

            ContextMgr.RequestContextBackTransition(0, 0, device);
        }
    }
}
