/*
 * Lets a subclass hook into a context's enter, per-frame run and leave by overriding three virtual
 * methods. A private component forwards its own lifecycle calls to them.
 */
using System;
using GameFramework;
using static GameFramework.Device;
using GFAsyncLib;
using GFContextLib;
using UnityEngine.SceneManagement;

namespace Game
{
    public class SimpleContext : GFContext
    {
        private CallbackComponent _component;

        public SimpleContext(GFAsyncTaskMgr asyncTaskMgr)
            : base(asyncTaskMgr)
        {
            // The delegates are built from virtual methods, so calls reach a subclass's overrides
            // even though they are bound in the base constructor.
            AddContextComponent(new CallbackComponent(OnEnter, OnRun, OnLeave));
        }

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnRun(float deltaTime)
        {
        }

        protected virtual void OnLeave()
        { 
        }

        private class CallbackComponent : GFContextComponent
        {
            private Action _onEnter;
            private Action<float> _onRun;
            private Action _onLeave;

            /// <summary>
            /// The component is created with the eRunWhenActive scope, which the framework uses to
            /// decide when Run is called.
            /// </summary>
            public CallbackComponent(Action OnEnter, Action<float> OnRun, Action OnLeave)
                : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
            {
                _onEnter = OnEnter;
                _onRun = OnRun;
                _onLeave = OnLeave;
            }

            protected override GFAsyncTask Enter(uint aActionTaskUid)
            {
                // Each hook fires before the base implementation, and a null callback simply skips
                // the hook.
                if (_onEnter != null) _onEnter();
                return base.Enter(aActionTaskUid);
            }

            protected override void Run(float deltaTime)
            {
                if (_onRun != null) _onRun(deltaTime);
                base.Run(deltaTime);
            }

            protected override GFAsyncTask Leave(uint aActionTaskUid)
            {
                if (_onLeave != null) _onLeave();
                return base.Leave(aActionTaskUid);
            }
        }
    }
}
