using System;
using GFContextLib;
using GFAsyncLib;
using GameFramework;

namespace Game
{
    /// <summary>
    /// The start menu: waits for any key (or touch) and then opens the main menu for the main user.
    /// </summary>
    public class StartMenuComponent : GFContextComponent
    {
        private Action<bool> _onStartSelected;
        private bool _startSelected;
        private bool _keyHeld;

        public StartMenuComponent( Action<bool> onStartSelected )
            : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenEntered )
        {
            _onStartSelected = onStartSelected;
        }

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            // Back on the start menu: start is to be selected again.
            _startSelected = false;
            _keyHeld = InputManagerAbstractionLayer.Instance.anyKey;
            _onStartSelected( false );

            if( false == ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying( ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID ) )
            {
                ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
            }

            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run( float aDeltaTime )
        {
            base.Run( aDeltaTime );

            // A key going down starts, unless a popup has the focus.
            bool keyHeld = InputManagerAbstractionLayer.Instance.anyKey;
            if( keyHeld && !_keyHeld && !_startSelected
                && Context.FocusStatus == GFContextFocusStatus.eFocused )
            {
                OnStartSelected();
            }
            _keyHeld = keyHeld;
        }

        #region Flow

        private void OnStartSelected()
        {
            _startSelected = true;
            _onStartSelected( true );

            Device device = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device;
            ContextMgr.RequestContextTransition( (uint)GameFlowContextMgr.ContextUid.eMainMenuContext, 0, device, true );

            UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eStartMenu );
        }

        #endregion
    }
}
