/*
 * Pages through the controls screen while its context runs: entering subscribes to the view's UI
 * events and shows page 0, and leaving unsubscribes. Next and previous events move one page,
 * staying within 0 to PageCount - 1, and a back event asks the context manager for a back
 * transition for the device that sent it.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
	public class ControlsComponent : GFContextComponent
	{
		private int _pageIndex;

		public ControlsComponent() : base( new GFContextComponent.ActionTaskCount( 0, 0, 1, 1, 0, 0 ), ( GFContextRunScope ) 0u )
		{
		}

		protected override GFAsyncTask Enter( uint aActionTask )
		{
			// This subscription must be paired with the removal in Leave, or a later entry would
			// handle each event twice.
			UIScreenFactory.ControlsViewInstance.OnUIScreenViewEvent += OnUICallback;

			_pageIndex = 0;
			UIScreenFactory.ControlsViewInstance.ShowPage( _pageIndex );

			return( AsyncTaskMgr.DoneInstance );
		}

		protected override GFAsyncTask Leave( uint aActionTask )
		{
			UIScreenFactory.ControlsViewInstance.OnUIScreenViewEvent -= OnUICallback;

			return( AsyncTaskMgr.DoneInstance );
		}

		private void OnUICallback( UIEventID eventId, object obj )
		{
			switch( eventId )
			{
				case UIEventID.eNextPage :
					if( _pageIndex < UIScreenFactory.ControlsViewInstance.PageCount - 1 )
					{
						++_pageIndex;
						UIScreenFactory.ControlsViewInstance.ShowPage( _pageIndex );
					}
					break;
				case UIEventID.ePreviousPage :
					if( _pageIndex > 0 )
					{
						--_pageIndex;
						UIScreenFactory.ControlsViewInstance.ShowPage( _pageIndex );
					}
					break;
				case UIEventID.eNavBack :
					ContextMgr.RequestContextBackTransition( 0, 0, ( ( UIScreenView )obj ).PrimaryDevice );
					break;
			}
		}
	}
}
