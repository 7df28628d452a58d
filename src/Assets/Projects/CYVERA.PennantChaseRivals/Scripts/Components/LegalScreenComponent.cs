/*
 * Shows the legal screen and, after a five-second timer, requests the transition to the demo.
 * Enter returns at once; the timer and the transition run in a task sequence that Run advances
 * each frame with the frame's delta.
 */
using GFAsyncLib;
using GFContextLib;
using GameFramework;
using Game;

namespace Game
{
    public class LegalScreenComponent : GFContextComponent
    {
        private const float kLegalScreenDelay = 5f;

        TaskSequence _task;

        public LegalScreenComponent() 
                : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenActive )
        {
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            InitScreen();

            // Built fresh on every entry, so each entry starts the full five seconds again.
            _task =  new TaskSequence
            (
                new TimerTask( kLegalScreenDelay, true ),
                new DelegateTask( () => { OnLegalScreenFinished(); } )
            );

            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run( float aDeltaTime )
        {
            base.Run( aDeltaTime );

            if( _task != null )
            {
                Task.Status result = _task.Execute( aDeltaTime );
                // Dropped once it succeeds, so the delegate, and with it the transition request,
                // runs only once.
                if( result == Task.Status.Succeeded )
                {
                    _task = null;
                }
            }
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            // Leave leaves the sequence as it is; the next Enter replaces it.
            return AsyncTaskMgr.DoneInstance;
        }

        #region UI
        private void OnUICallback( UIEventID eventId, object obj )
        {
            switch( eventId )
            {
                case UIEventID.eItemSelection:
                {
                    break;
                }
            }
        }

        #endregion

        #region Flow

        private void InitScreen()
        {
            UIScreenFactory.LegalScreenViewInstance.Show();
        }

        private void OnLegalScreenFinished()
        {
            ContextMgr.RequestContextTransition( (uint)Game.MainFlowContext.eType.Demo, 0, null, true );
        }

        #endregion

    }

}
