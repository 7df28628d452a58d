using System;
using System.Collections.Generic;
using GFAsyncLib;

namespace GFContextLib
{
    // This class can only be used internal to the library because derived implementations have full
    // access to internals.
    internal abstract class GFContextFactory : IDisposable
    {
        /// <summary>
        /// Rejecting null here makes ContextMgr never null.
        /// </summary>
        public GFContextFactory(GFContextMgr aContextMgr)
        {
            if (aContextMgr == null)
            {
                throw new ArgumentNullException("aContextMgr");
            }
            mContextMgr = aContextMgr;
        }

        // Disposes all the Contexts managed by this factory so that those Contexts have a chance to clean themselves up.
        public virtual void Dispose()
        {
            // Only created contexts are disposed. The map is not cleared, so Get still returns
            // them afterwards.
            foreach (GFContext lContext in mContextMap.Values)
            {
                lContext.Dispose();
            }
        }

        // Must be called before anything is created.
        public void RegisterContextUid(UInt32 aContextUid)
        {
            // Registering the same uid twice throws. Contains is a linear scan of the list.
            if (mContextUidList.Contains(aContextUid))
            {
                throw new ArgumentException("Context was already registered.", "aContextUid");
            }
            mContextUidList.Add(aContextUid);
        }

        // The list of context IDs sent to RegisterContextUid.
        public List<uint> GetContextUidList()
        {
            // Returns the internal list itself, not a copy.
            return mContextUidList;
        }

        // Never null
        public GFContextMgr ContextMgr
        {
            get
            {
                return mContextMgr;
            }
        }

        // Creates a context for every id given to RegisterContextUid.
        public GFAsyncTask CreateAllContexts()
        {
            // Contexts that already exist are skipped, so this may follow individual Create calls.
            // The work is synchronous and the returned task is already done.
            foreach (UInt32 lContextUid in mContextUidList)
            {
                CreateContextIfNecessary(lContextUid);
            }
            return mContextMgr.AsyncTaskMgr.DoneInstance;
        }

        // Returns null if context was not created.
        public GFContext Get(UInt32 aContextUid)
        {
            GFContext lContext = null;
            mContextMap.TryGetValue(aContextUid, out lContext);
            return lContext;
        }

        // Calls derived class method to construct a new context.
        public GFContext Create(UInt32 aContextUid)
        {
            if (!mContextUidList.Contains(aContextUid))
            {
                throw new ArgumentException("Context uid was not registered. Did you call RegisterContextUid() ?", "aContextUid");
            }
            // Unlike GetOrCreate, a second Create for the same uid throws.
            if (WasCreated(aContextUid))
            {
                throw new Exception("Context has already been created.");
            }
            AddContext(aContextUid, CreateContext(aContextUid));
            return mContextMap[aContextUid];
        }

        // Creates the context only if it was not created already.
        public GFContext GetOrCreate(UInt32 aContextUid)
        {
            CreateContextIfNecessary(aContextUid);
            // This lookup cannot miss: CreateContextIfNecessary either throws or adds the entry.
            return mContextMap[aContextUid];
        }

        private void CreateContextIfNecessary(UInt32 aContextUid)
        {
            if (!mContextUidList.Contains(aContextUid))
            {
                throw new ArgumentException("Context uid was not registered. Did you call RegisterContextUid() ?", "aContextUid");
            }
            if (!WasCreated(aContextUid))
            {
                AddContext(aContextUid, CreateContext(aContextUid));
            }
        }

        public bool WasCreated(UInt32 aContextUid)
        {
            return mContextMap.ContainsKey(aContextUid);
        }

        protected abstract GFContext CreateContext(UInt32 aContextUid);

        private void AddContext(UInt32 aContextUid, GFContext aContext)
        {
            if (aContext == null)
            {
                throw new InvalidOperationException("Derived class returned a null context.");
            }
            // A context that already has a manager is rejected, so one instance cannot be added
            // under two uids or two factories.
            if (aContext.ContextMgr != null)
            {
                throw new ArgumentException("Context already has a manager.", "aContext");
            }
            mContextMap[aContextUid] = aContext;
            // Written straight to the field through internal access, after the map entry is
            // stored.
            aContext.mContextMgr = mContextMgr;
        }

        // This manager is always valid.
        private GFContextMgr mContextMgr;
        // This list is consumed by CreateAllContexts()
        private List<uint> mContextUidList = new List<uint>();
        // Created contexts are added to this map.
        private Dictionary<uint, GFContext> mContextMap = new Dictionary<uint, GFContext>();
    }
}
