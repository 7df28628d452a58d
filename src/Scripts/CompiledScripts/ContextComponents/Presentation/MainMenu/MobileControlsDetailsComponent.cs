/*
 * Drives a paged help screen for mobile controls. Enter hooks the view's events and shows page 0.
 * OnUICallback moves the page index within 0 to kPageCount - 1 and redraws the page, and Leave
 * unhooks the handler. Both constructor flags go unchanged into every ShowPage call, and the
 * tutorial flag also decides how a back press leaves the screen.
 */
namespace Game
{
    public class MobileControlsDetailsComponent : GFContextLib.GFContextComponent
    {
        protected bool _showDetailAboutClassicInput;       // if should show classic input detail screens
        protected int _pageIndex;                          // current detail page shown
        protected const int kPageCount = 4;                // number of detail pages
        protected bool _isIngameTutorial;                  // if this context is by ingame tutorial. In this case, should ignore backward transition.

        public MobileControlsDetailsComponent(bool showDetailAboutClassicInput, bool isIngameTutorial)
             : base(new GFContextLib.GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
            _showDetailAboutClassicInput = showDetailAboutClassicInput;
            _isIngameTutorial = isIngameTutorial;
        }

        /**
        * @brief System Entry
        */
        override protected GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            // Subscribed here and removed in Leave, so the view reaches this component only while
            // it is active.
            UIScreenFactory.MobileControlsDetailsViewInstance.OnUIScreenViewEvent += OnUICallback;

            // Every entry starts again at the first page, whatever page was shown on the last
            // visit.
            _pageIndex = 0;
            UIScreenFactory.MobileControlsDetailsViewInstance.ShowPage(_pageIndex, _showDetailAboutClassicInput, _isIngameTutorial);
            UIScreenFactory.MobileControlsDetailsViewInstance.SetExitButton(_isIngameTutorial);

            return AsyncTaskMgr.DoneInstance;
        }

        /**
        * @brief System Leave
        */
        override protected GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            UIScreenFactory.MobileControlsDetailsViewInstance.OnUIScreenViewEvent -= OnUICallback;
            return AsyncTaskMgr.DoneInstance;
        }

        /**
         * Handle UI callbacks
         */
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eNavBack:
                    UIScreenView senderView = (UIScreenView)obj;
                    // The device that sent the back event travels with the back transition.
                    GameFramework.Device deviceForInGameMenu = senderView.PrimaryDevice;
                    // From the in-game tutorial the context simply ends, and no back transition is
                    // asked for.
                    if (_isIngameTutorial)
                        ContextMgr.RequestContextEnd();
                    else
                        ContextMgr.RequestContextBackTransition(0, 0, deviceForInGameMenu);
                    break;

                case UIEventID.eNextPage:
                    {
                        // Clamped at the last page. From index 3 a next press makes 4, which
                        // equals kPageCount, so the index drops back to 3 and page 3 is shown
                        // again.
                        ++_pageIndex;
                        if (_pageIndex == kPageCount)
                            --_pageIndex;   // last page
                        UIScreenFactory.MobileControlsDetailsViewInstance.ShowPage(_pageIndex, _showDetailAboutClassicInput, _isIngameTutorial);
                        break;
                    }
                case UIEventID.ePreviousPage:
                    {

                        // Clamped at the first page. From index 0 a previous press makes -1, which
                        // is undone back to 0.
                        --_pageIndex;
                        if (_pageIndex == -1)
                            ++_pageIndex;   // first page
                        UIScreenFactory.MobileControlsDetailsViewInstance.ShowPage(_pageIndex, _showDetailAboutClassicInput, _isIngameTutorial);
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
