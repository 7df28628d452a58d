/*
 * Calls a set of runnables once per frame. A newly started runnable goes into one of two pending
 * lists, and an event is registered with GFEventMgr. When that event fires, the pending list is
 * run once and appended to the main list, which Run calls every frame. Removal writes a null
 * instead of shrinking a list, and Run compacts the main list before walking it, so no list shifts
 * while it is being iterated.
 */
using System;
using System.Collections.Generic;

namespace GFAsyncLib
{
    public class GFRunnableMgr
    {
        /// Private types /////////////////////////////////////////////////////

        private sealed class ObjectRunner : GFEventMgr.IEventHandler
        {
            private GFRunnableMgr mOwner;

            public ObjectRunner(GFRunnableMgr aOwner)
            {
                mOwner = aOwner;
            }

            public void OnProcessEvent()
            {
                mOwner.RunNewObjects();
            }
        }

        /// Private constants /////////////////////////////////////////////////

        private static readonly uint msNewListCount = 2;

        /// Fields ////////////////////////////////////////////////////////////

        private GFEventMgr mEventMgr;
        private ObjectRunner mObjectRunner;
        private List<GFRunnable> mMainRunnableList = new List<GFRunnable>();
        /// <summary>
        /// Two pending lists alternate through mCurrentNewListId (0, then 1, then 0), so runnables
        /// added while one list is being run land in the other.
        /// </summary>
        private List<GFRunnable>[] mNewRunnableList = new List<GFRunnable>[msNewListCount];
        private uint mCurrentNewListId = 0;
        private bool mIsRunning = false;
        /// <summary>
        /// Nulls written into the main list since the last compaction. Any nonzero value makes the
        /// next Run remove them.
        /// </summary>
        private uint mNullPointerCount = 0;
        private float mFrameDuration = 0.0f;

        /// Public methods ////////////////////////////////////////////////////

        public GFRunnableMgr(GFEventMgr aEventMgr)
        {
            mEventMgr = aEventMgr;
            mObjectRunner = new ObjectRunner(this);

            for (int i = 0; i < mNewRunnableList.Length; ++i)
            {
                mNewRunnableList[i] = new List<GFRunnable>();
            }
        }

        /// <summary>
        /// The guard rejects a Run started from inside a runnable. Compaction happens before the
        /// main list is walked, so removing entries cannot disturb the iteration.
        /// </summary>
        public void Run(float aFrameDuration)
        {
            if (mIsRunning)
            {
                throw new InvalidOperationException("Run() method was called recursively.");
            }

            mIsRunning = true;
            mFrameDuration = aFrameDuration;

            if (mNullPointerCount > 0)
            {
                mMainRunnableList.RemoveAll(runnable => runnable == null);
                mNullPointerCount = 0;
            }

            RunList(mMainRunnableList);

            mIsRunning = false;
        }

        public float FrameDuration
        {
            get { return mFrameDuration; }
        }

        /// Internal methods //////////////////////////////////////////////////

        internal void AddRunnable(GFRunnable aRunnable)
        {
            // The event is registered on every add, so several adds before a dispatch register it
            // several times. Later calls take whichever list is current then, which may be empty.
            mNewRunnableList[mCurrentNewListId].Add(aRunnable);
            mEventMgr.RegisterEvent(mObjectRunner);
        }

        internal void RemoveRunnable(GFRunnable aRunnable)
        {
            // A runnable found in neither the main list nor a pending list leaves everything
            // unchanged.
            int id = mMainRunnableList.FindIndex(runnable => ReferenceEquals(runnable, aRunnable));

            if (id > -1)
            {
                // Note: it would be unsafe to remove the object now because
                //       we may be processing the main list, so we set the
                //       pointer to a null reference.

                mMainRunnableList[id] = null;
                ++mNullPointerCount;
            }
            else
            {
                // Assume the runnable was added but not yet initialized.

                foreach (List<GFRunnable> list in mNewRunnableList)
                {
                    // Nulls in a pending list are not counted in mNullPointerCount. RunList skips
                    // them and AddRange carries them into the main list, where they stay until a
                    // counted removal triggers compaction.
                    id = list.FindIndex(runnable => ReferenceEquals(runnable, aRunnable));

                    if (id > -1)
                    {
                        list[id] = null;
                        break;
                    }
                }
            }
        }

        /// Private methods ///////////////////////////////////////////////////

        private void RunList(List<GFRunnable> aRunnableList)
        {
            // Indexing instead of foreach lets entries be nulled during the loop without
            // invalidating an enumerator. Count is reread on each pass.
            for (int i = 0; i < aRunnableList.Count; ++i)
            {
                GFRunnable runnable = aRunnableList[i];

                if (runnable != null)
                {
                    runnable.Run();
                }
            }
        }

        /// <summary>
        /// Flips the current list first, so a runnable started during this first run goes into the
        /// other list along with a fresh event. Each new runnable runs once here, then joins the
        /// main list for every later Run.
        /// </summary>
        private void RunNewObjects()
        {
            List<GFRunnable> list = mNewRunnableList[mCurrentNewListId];

            mCurrentNewListId = (mCurrentNewListId + 1) % msNewListCount;

            RunList(list);
            mMainRunnableList.AddRange(list);

            list.Clear();
        }
    }
}
