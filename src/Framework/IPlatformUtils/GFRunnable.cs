/*
 * Base for objects called once per frame by a GFRunnableMgr. StartRunning hands the object to its
 * manager and StopRunning withdraws it. Each checks the running flag, so the calls must alternate,
 * starting with StartRunning.
 */
using System;

namespace GFAsyncLib
{
    public abstract class GFRunnable
    {
        private GFRunnableMgr mRunnableMgr = null;
        private bool mIsRunning = false;

        protected GFRunnable()
        {
        }

        public abstract void Run();

        public void StartRunning()
        {
            if (mIsRunning)
            {
                throw new InvalidOperationException("Object is already running.");
            }

            // A manager must be assigned before starting. Null is accepted by the setter only
            // while stopped.
            if (mRunnableMgr == null)
            {
                throw new InvalidOperationException("No runnable manager. Did you set the RunnableMgr property?");
            }

            mRunnableMgr.AddRunnable(this);
            mIsRunning = true;
        }

        public void StopRunning()
        {
            if (!mIsRunning)
            {
                throw new InvalidOperationException("Object is not running.");
            }

            mRunnableMgr.RemoveRunnable(this);
            mIsRunning = false;
        }

        public GFRunnableMgr RunnableMgr
        {
            get
            {
                return mRunnableMgr;
            }

            // Refusing changes while running ensures StopRunning removes the object from the same
            // manager StartRunning added it to.
            set
            {
                if (mIsRunning)
                {
                    throw new InvalidOperationException("Cannot set runnable manager when object is running.");
                }

                mRunnableMgr = value;
            }
        }

        public bool IsRunning
        {
            get { return mIsRunning; }
        }
    }
}
