/*
 * On entering its context, requests a transition to the context uid given at construction, passing
 * along the context's user data.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class TransitToComponent : GFContextComponent
	{
		private GameFlowContextMgr.ContextUid _context;
		private bool _transitionOnContextChange;

		public TransitToComponent(GameFlowContextMgr.ContextUid context, bool transitionOnContextChange = false) : base (new GFContextComponent.ActionTaskCount( 0, 0, 1, 0, 0, 0 ), 0)
		{
			_context = context;
			_transitionOnContextChange = transitionOnContextChange;
		}

		protected override GFAsyncTask Enter(uint actionTask)
		{
			// Without the flag, an already pending transition takes precedence and no request is
			// added.
			if(_transitionOnContextChange || ContextMgr.PendingContextTransitionCount == 0)
			{
				ContextMgr.RequestContextTransition( (uint)_context,0u, Context.UserData );
			}
			return base.Enter(actionTask);
		}
	}
}
