/*
 * Shows the credits pages while its context runs, starting at page 0 with the labels from
 * GlobalData, and moves one page on next and previous events within 0 to PageCount - 1. A back
 * event returns to the context given at construction: by a back transition when that context is
 * the back target, otherwise by a direct transition to it.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
	public class CreditsComponent : GFContextComponent
	{
		private GameFlowContextMgr.ContextUid _prevContext;
		private int _pageIndex;

		public CreditsComponent( GameFlowContextMgr.ContextUid prevContext ) : base( new GFContextComponent.ActionTaskCount( 0, 0, 1, 1, 0, 0 ), ( GFContextRunScope ) 0u )
		{
			// The context a back event leads to.
			_prevContext = prevContext;
		}

		protected override GFAsyncTask Enter( uint aActionTask )
		{
			UIScreenFactory.CreditsViewInstance.OnUIScreenViewEvent += OnUICallback;

			InitScreen();

			return( AsyncTaskMgr.DoneInstance );
		}

		protected override GFAsyncTask Leave( uint aActionTask )
		{
			UIScreenFactory.CreditsViewInstance.OnUIScreenViewEvent -= OnUICallback;

			return( AsyncTaskMgr.DoneInstance );
		}

		private void OnUICallback( UIEventID eventId, object obj )
		{
			switch( eventId )
			{
				case UIEventID.eNextPage :
					// With 3 pages next stops at index 2; with no pages PageCount - 1 is -1, so
					// next never moves.
					if( _pageIndex < UIScreenFactory.CreditsViewInstance.PageCount - 1 )
					{
						++_pageIndex;
						UIScreenFactory.CreditsViewInstance.ShowPage( _pageIndex );
					}
					break;
				case UIEventID.ePreviousPage :
					if( _pageIndex > 0 )
					{
						--_pageIndex;
						UIScreenFactory.CreditsViewInstance.ShowPage( _pageIndex );
					}
					break;
				case UIEventID.eNavBack :
					Device device = ( ( UIScreenView )obj ).PrimaryDevice;
					// Back to the screen the credits were opened from if they belong to it, else on to the one they lead to.
					if( ContextMgr.BackTransitionContextUid == ( uint )_prevContext )
					{
						ContextMgr.RequestContextBackTransition( 0, 0, device );
					}
					else
					{
						ContextMgr.RequestContextTransition( ( uint )_prevContext, 0, device, true );
					}
					break;
			}
		}

		private void InitScreen()
		{
			CreditsLabels creditsLabels = ManagerSingleton<GlobalData>.Instance.CreditsLabels;

			_pageIndex = 0;
			// When GlobalData has no credits labels, the view is given null.
			UIScreenFactory.CreditsViewInstance.SetCredits( creditsLabels != null ? creditsLabels._labels : null );
			UIScreenFactory.CreditsViewInstance.ShowPage( _pageIndex );
		}
	}
}
