/*
 * Drives the shared generic popup view while its context is entered: Enter reads the context's
 * transition id, subscribes to the view's events, and fills and focuses the popup from data built
 * for that id. An item selection stores the selected data as feedback for that same id and asks
 * the context manager to end the context. Leave unsubscribes the handler, so the shared view stops
 * calling this component.
 */
using GFAsyncLib;
using GFContextLib;
using Game.EventData;

namespace Game
{
    /// <summary>
    /// Base Generic popup handler
    /// </summary>
    public class GenericPopupComponent : GFContextComponent
    {
        private PopupTransitionMap.ePopupTransition _popupTransitionId;

        public GenericPopupComponent() : base(
            new ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            // Stored before InitScreen runs, because both InitScreen and a later selection look up
            // popup data and feedback by this id.
            _popupTransitionId = (PopupTransitionMap.ePopupTransition) Context.TransitionId;

            UIScreenFactory.GenericPopupViewInstance.OnUIScreenViewEvent += OnUICallback;
            InitScreen();
            return AsyncTaskMgr.DoneInstance;
        }
        
        protected override GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.GenericPopupViewInstance.OnUIScreenViewEvent -= OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }
        
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eItemSelection:
                    var popupFeedback = (ItemSelectionData)obj;
                    PopupTransitionMap.SetPopupFeedback(_popupTransitionId, popupFeedback);
                    ContextMgr.RequestContextEnd();
                    break;   
            }
        }
        
        private void InitScreen()
        {
            var popupData = PopupTransitionMap.CreatePopupData(_popupTransitionId);
            UIScreenFactory.GenericPopupViewInstance.SetPopupWindow(popupData);
            UIScreenFactory.GenericPopupViewInstance.SetPopupFocus(popupData.DefaultFocus);
        }
    }
}
