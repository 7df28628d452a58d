/*
 * Wraps an idle detector in a context component: while the context is entered, Run forwards each
 * frame to the detector, and its idle-start and idle-end events call the callbacks given to the
 * constructor.
 */
using System;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class IdleDetectorComponent : GFContextComponent
    {
        private IdleDetector _detector;

        public IdleDetectorComponent( float delay, Action onStarted = null, Action onEnded = null )
        : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenEntered )
        {
            _detector = new IdleDetector( delay );
            _detector.OnIdleStarted += onStarted;
            _detector.OnIdleEnded += onEnded;
        }

        protected override GFAsyncTask Enter( uint aActionTaskUid )
        {
            // The delay is refreshed and the detector cleared on every entry, so idle time from an
            // earlier visit does not carry over.
            _detector.UpdateCheatDelay();
            _detector.Clear();
            return base.Enter( aActionTaskUid );
        }

        protected override void Run( float aDeltaTime )
        {
            base.Run( aDeltaTime );
            _detector.Update();
        }

        protected override GFAsyncTask Leave( uint aActionTaskUid )
        {
            _detector.Clear();
            return base.Leave( aActionTaskUid );
        }
    }
}
