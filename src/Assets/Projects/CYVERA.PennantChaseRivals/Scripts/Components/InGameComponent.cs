/*
 * Ties a running match to the multiplayer connection. On entry it subscribes to the disconnect
 * event, and a disconnect pauses the simulation and requests the exit-to-main-menus transition.
 * Leaving unsubscribes and returns a DestroyTask.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class InGameComponent : GFContextComponent
    {
        public InGameComponent()
        : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenEntered )
        {
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            // Subscribed on each entry and removed in Leave, so repeated entries do not stack
            // handlers.
            MultiplayerManager.Instance.onDisconnected += OnDisconnected;

            return base.Enter( aActionTask );
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            base.Leave( aActionTask );

            MultiplayerManager.Instance.onDisconnected -= OnDisconnected;

            // The result of base.Leave is not returned; the DestroyTask is what this Leave hands
            // back.
            return new DestroyTask( AsyncTaskMgr );
        }

        private void OnResourceAvailabilityChanged( bool amConstrained )
        {
            if( amConstrained )
            {
                ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextTransition( (uint)PauseMenuFlowContext.eType.InternetLost, 0, GlobalData.Instance.Session.MainUser.Device, true );
            }
        }

        private void OnDisconnected()
        {
            // The simulation is paused before the transition is requested, so it stops advancing
            // while the transition is pending.
            SimulationManager.Instance.SetPause( true );
            ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition( (uint)GameFlowContext.eType.ExitToMainMenus, 0, null, true );
        }
    }
}
