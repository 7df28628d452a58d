/*
 * Keeps OnUICallback attached to the TRC screen view's events for as long as its context is
 * active, attaching in Enter and detaching in Leave.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
	public class TrcComponent : GFContextComponent
	{
		public TrcComponent() : base( new GFContextComponent.ActionTaskCount( 0, 0, 1, 1, 0, 0 ), ( GFContextRunScope ) 0u )
		{
		}

		protected override GFAsyncTask Enter( uint aActionTask )
		{
			UIScreenFactory.TrcViewInstance.OnUIScreenViewEvent += OnUICallback;
			
			InitScreen();
			
			return( AsyncTaskMgr.DoneInstance );
		}
		
		protected override GFAsyncTask Leave( uint aActionTask )
		{
			// Detaching here stops the view from calling into this component after its context has
			// left.
			UIScreenFactory.TrcViewInstance.OnUIScreenViewEvent -= OnUICallback;
						
			return( AsyncTaskMgr.DoneInstance );
		}
		
		private void OnUICallback( UIEventID eventId, object obj )
		{
			switch( eventId )
			{
				case UIEventID.eItemSelection :
				break;
			}
		}
		
		private void InitScreen()
		{
		}
	}
}
