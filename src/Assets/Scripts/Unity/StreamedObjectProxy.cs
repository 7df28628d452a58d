/*
 * Wraps a StreamedObject and loads it on demand by asking ResourceStreamer for its asset bundle,
 * moving to a fallback bundle if the first fails. Load issues one request until Unload resets it.
 * OnBundleLoaded marks the proxy loaded and calls the owner's callback, and Unload releases
 * whichever bundle the streamer holds. IsRequested gates all of this, so a result that arrives
 * after Unload is ignored.
 */
using UnityEngine;
using System;
using GameFramework.debug;

namespace Game
{
    public class StreamedObjectProxy : IDisposable, IProxy
    {
        public UnityEngine.Object Object
        {
            get
            {
                return _streamedObject.Object;
            }
        }

        public string objectPath
        {
            get
            {
                return _streamedObject.AssetPath;
            }
        }

        public bool IsRequested { get; private set; }
        public bool IsLoaded { get; private set; }

        public StreamedObjectProxy(StreamedObject streamedObject, BundlePath bundlePath, Action<StreamedObjectProxy> onObjectLoaded)
        {
            _streamedObject = streamedObject;
            _onObjectLoaded = onObjectLoaded;
            _bundlePath = bundlePath;
            IsRequested = false;
            IsLoaded = false;
        }

        public void Dispose()
        {
            // Unload runs first because it reads _bundlePath, which is cleared just below.
            Unload();

            _streamedObject = null;
            _onObjectLoaded = null;
            _bundlePath = null;
        }

        public void Load()
        {
            if (!IsRequested)
            {
                IsRequested = true;
                ResourceStreamer.Instance.RequestAssetBundle(_bundlePath.Bundle, OnBundleLoaded);
            }
        }

        public void Unload()
        {
            IsLoaded = false;

            if (IsRequested)
            {
                IsRequested = false;

                if (ResourceStreamer.IsValid())
                {
                    // Primary is checked first; the fallback is released only when the primary is
                    // neither loaded nor requested, the case where OnBundleLoaded moved on to it.
                    if (ResourceStreamer.Instance.IsBundleLoadedOrRequested(_bundlePath.Bundle))
                    {
                        ResourceStreamer.Instance.ReleaseAssetBundle(_bundlePath.Bundle, null);
                    }
                    else if (ResourceStreamer.Instance.IsBundleLoadedOrRequested(_bundlePath.FallbackBundle))
                    {
                        ResourceStreamer.Instance.ReleaseAssetBundle(_bundlePath.FallbackBundle, null);
                    }
                }
            }
        }

        private void OnBundleLoaded(string bundlePath, RequestBundleResult result)
        {
            if (IsRequested)
            {
                // Retries only on failure, with a fallback set, and when the failed path is not
                // the fallback itself, so a failing fallback ends the chain instead of looping.
                if ((result == RequestBundleResult.Failed) && (_bundlePath.FallbackBundle != null) && (_bundlePath.FallbackBundle != bundlePath))
                {
                    //try loading the fall back bundle
                    ResourceStreamer.Instance.RequestAssetBundle(_bundlePath.FallbackBundle, OnBundleLoaded);
                }

                // Success from either bundle counts; the callback receives this proxy.
                if (result == RequestBundleResult.Succeeded)
                {
                    IsLoaded = true;
                    _onObjectLoaded(this);
                }
            }
        }

        private BundlePath _bundlePath = null;
        private Action<StreamedObjectProxy> _onObjectLoaded = null;
        private StreamedObject _streamedObject = null;

    }
}
