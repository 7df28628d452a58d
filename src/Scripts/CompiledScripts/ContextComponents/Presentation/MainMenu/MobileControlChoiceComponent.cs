/*
 * Handles the control choice screen of the options. Enter subscribes to the choice view's events
 * and Leave unsubscribes, so callbacks only arrive while the context is active. A back event
 * returns to the previous context. The classic and touch events open a details context: the pause
 * menu flow's context when opened from the pause menu options, otherwise the game flow's context.
 */
namespace Game
{
    public class MobileControlChoiceComponent : GFContextLib.GFContextComponent
    {
        protected OptionsType _optionsType;                // the options the choice is opened from (main menu or pause menu)

        public MobileControlChoiceComponent(OptionsType optionsType)
             : base(new GFContextLib.GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
            _optionsType = optionsType;
        }

        /**
        * @brief System Entry
        */
        override protected GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            UIScreenFactory.MobileControlChoiceViewInstance.OnUIScreenViewEvent += OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }

        /**
        * @brief System Leave
        */
        override protected GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.MobileControlChoiceViewInstance.OnUIScreenViewEvent -= OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }

        /**
         * Handle UI callbacks: the details of the classic or the touch controls, in the flow of the options.
         */
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eNavBack:
                    // The back event carries the screen view, whose primary device is passed on,
                    // while the classic and touch events carry the device itself.
                    ContextMgr.RequestContextBackTransition(0, 0, ((UIScreenView)obj).PrimaryDevice);
                    break;

                case UIEventID.eClassicInput:
                    // Only PauseMenuOptions leads to the pause menu flow's contexts; any other
                    // options type falls to the game flow's contexts.
                    if (_optionsType == OptionsType.PauseMenuOptions)
                        ContextMgr.RequestContextTransition((uint)PauseMenuFlowContextMgr.ContextUid.eMobileControlClassicDetailsContext, 0, (GameFramework.Device)obj, true);
                    else
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMobileClassicControlsContext, 0, (GameFramework.Device)obj, true);
                    break;

                case UIEventID.eTouchInput:
                    // The same choice between the two flows as for the classic controls, here for
                    // the touch controls' details.
                    if (_optionsType == OptionsType.PauseMenuOptions)
                        ContextMgr.RequestContextTransition((uint)PauseMenuFlowContextMgr.ContextUid.eMobileControlTouchDetailsContext, 0, (GameFramework.Device)obj, true);
                    else
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMobileTouchControlsContext, 0, (GameFramework.Device)obj, true);
                    break;

                default:
                    break;
            }
        }
    }
}
