using GFContextLib;
using GFAsyncLib;

namespace Game
{
    /// <summary>
    /// Calls back when any key is pressed (or the screen touched) while its context is entered.
    /// </summary>
    public class AnyKey : GFContextComponent
    {
        public delegate void OnAnyKey();

        private OnAnyKey _onAnyKey;
        private bool _keyHeld;

        public AnyKey( OnAnyKey onAnyKey )
            : base( new ActionTaskCount( 0, 0, 1, 0, 0, 0 ), GFContextRunScope.eRunWhenEntered )
        {
            _onAnyKey = onAnyKey;
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            _keyHeld = InputManagerAbstractionLayer.Instance.anyKey;
            return base.Enter( aActionTask );
        }

        // Calls back once per press: when a key goes down.
        protected override void Run( float aDeltaTime )
        {
            base.Run( aDeltaTime );

            bool keyHeld = InputManagerAbstractionLayer.Instance.anyKey;
            if( keyHeld && !_keyHeld )
            {
                _onAnyKey();
            }
            _keyHeld = keyHeld;
        }
    }
}
