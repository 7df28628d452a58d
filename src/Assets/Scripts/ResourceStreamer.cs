/*
 * A reference-counted cache of asset bundles keyed by name. RequestAssetBundle adds a user and a
 * callback and queues the name for loading. Update loads the queued bundles from the bundle
 * directory and answers their callbacks. ReleaseAssetBundle removes a user; when the count reaches
 * zero, it unloads the bundle or, if the bundle was not loaded yet, cancels the waiting callbacks.
 * Asset lookups search the loaded bundles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework.debug;

namespace Game
{
    /// <summary>
    /// Loads the asset bundles of the game on request, counts their users, and finds assets in the loaded bundles.
    /// Requests complete on the next update, as bundle loads do.
    /// </summary>
    public class ResourceStreamer : ManagerSingleton<ResourceStreamer>
    {
        /// <summary>
        /// Holds the state for one bundle name. Bundle stays null until Update loads it. RefCount
        /// is the number of requests minus releases. PendingCallbacks holds request callbacks not
        /// yet answered.
        /// </summary>
        private class BundleEntry
        {
            public AssetBundle Bundle;
            public int RefCount;
            public List<Action<string, RequestBundleResult>> PendingCallbacks = new List<Action<string, RequestBundleResult>>();
        }

        private Dictionary<string, BundleEntry> _bundles = new Dictionary<string, BundleEntry>();
        /// <summary>
        /// Holds the names to load on the next Update; the Contains check keeps each name in the
        /// list at most once.
        /// </summary>
        private List<string> _pendingBundles = new List<string>();

        public void RequestAssetBundle(string bundle, Action<string, RequestBundleResult> onBundleLoaded)
        {
            BundleEntry entry;
            if (!_bundles.TryGetValue(bundle, out entry))
            {
                entry = new BundleEntry();
                _bundles.Add(bundle, entry);
            }

            // Every request counts, even for an already loaded bundle, so each request needs its
            // own release.
            entry.RefCount++;
            entry.PendingCallbacks.Add(onBundleLoaded);

            // An already loaded bundle is still queued, so its callback arrives on the next Update
            // with Succeeded rather than at once.
            if (!_pendingBundles.Contains(bundle))
            {
                _pendingBundles.Add(bundle);
            }
        }

        public bool IsBundleLoadedOrRequested(string bundle)
        {
            // Returns true from the first request on, before Update has loaded the bundle, and
            // false again once a load fails or the last user releases it.
            return bundle != null && _bundles.ContainsKey(bundle);
        }

        public void ReleaseAssetBundle(string bundle, Action<string, ReleaseBundleResult> onBundleReleased)
        {
            BundleEntry entry;
            ReleaseBundleResult result = ReleaseBundleResult.Failed;

            if (_bundles.TryGetValue(bundle, out entry))
            {
                // With two requests and one release, the count drops from 2 to 1 and the bundle
                // stays loaded.
                entry.RefCount--;
                if (entry.RefCount <= 0)
                {
                    if (entry.Bundle != null)
                    {
                        // Unload(false) frees the bundle but leaves assets already loaded from it
                        // in memory.
                        entry.Bundle.Unload(false);
                    }
                    else
                    {
                        // The bundle was released before Update loaded it: the waiting callbacks
                        // are told Cancelled, and the name leaves the load queue.
                        foreach (Action<string, RequestBundleResult> callback in entry.PendingCallbacks)
                        {
                            if (callback != null)
                            {
                                callback(bundle, RequestBundleResult.Cancelled);
                            }
                        }
                        _pendingBundles.Remove(bundle);
                    }
                    _bundles.Remove(bundle);
                }
                // Succeeded means the name was known, even when the bundle stays in use; an
                // unknown name gives Failed.
                result = ReleaseBundleResult.Succeeded;
            }

            if (onBundleReleased != null)
            {
                onBundleReleased(bundle, result);
            }
        }

        public UnityEngine.Object GetAsset(string path)
        {
            UnityEngine.Object asset;
            TryGetAsset(path, out asset);
            return asset;
        }

        /// <summary>
        /// Bundles are searched in dictionary order. The first bundle that both contains the path
        /// and loads a non-null asset wins; asset stays null when none does.
        /// </summary>
        public bool TryGetAsset(string path, out UnityEngine.Object asset)
        {
            asset = null;
            foreach (BundleEntry entry in _bundles.Values)
            {
                if (entry.Bundle != null && entry.Bundle.Contains(path))
                {
                    asset = entry.Bundle.Load(path);
                    if (asset != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void Update()
        {
            if (_pendingBundles.Count == 0)
            {
                return;
            }

            // The queue is copied and cleared before any callback runs, so callbacks can request
            // bundles again; those requests are queued for the next Update.
            List<string> bundles = new List<string>(_pendingBundles);
            _pendingBundles.Clear();

            foreach (string bundle in bundles)
            {
                BundleEntry entry;
                // A name can still be queued after its entry was removed: a loaded bundle
                // requested again and then fully released before this Update stays queued, so it
                // is skipped here.
                if (!_bundles.TryGetValue(bundle, out entry))
                {
                    continue;
                }

                RequestBundleResult result = RequestBundleResult.Succeeded;
                // An already loaded bundle is not reloaded; its new callbacks simply get
                // Succeeded.
                if (entry.Bundle == null)
                {
                    entry.Bundle = AssetBundle.LoadFromFile(BundleUtils.kBundleDirectory + bundle);
                    if (entry.Bundle == null)
                    {
                        Log.Bundles("Bundle not found " + bundle);
                        // A failed load drops the entry, so a later request tries the file again
                        // and a later release of this name reports Failed. The callbacks below
                        // still run from the entry held in this local variable.
                        _bundles.Remove(bundle);
                        result = RequestBundleResult.Failed;
                    }
                }

                // The list is copied and cleared first, so a callback that requests the same
                // bundle adds to a fresh list for the next Update instead of changing this loop.
                List<Action<string, RequestBundleResult>> callbacks = new List<Action<string, RequestBundleResult>>(entry.PendingCallbacks);
                entry.PendingCallbacks.Clear();
                foreach (Action<string, RequestBundleResult> callback in callbacks)
                {
                    if (callback != null)
                    {
                        callback(bundle, result);
                    }
                }
            }
        }
    }
}
