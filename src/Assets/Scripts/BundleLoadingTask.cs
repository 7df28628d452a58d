/*
 * Task that loads an asset bundle through the ResourceStreamer singleton and can fall back to a
 * second bundle. DoStart issues the request, and OnBundleLoaded records the outcome in status,
 * which DoExecute returns on each call. BundlePath pairs the main bundle name with an optional
 * fallback name.
 */
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
    public class BundleLoadingTask : Task
    {
        /// <summary>
        /// Holds its default value until OnBundleLoaded sets Succeeded or Failed.
        /// </summary>
        Status status;
        BundlePath bundleContainer;

        public BundleLoadingTask(BundlePath bundleContainer)
        {
            this.bundleContainer = bundleContainer;
        }

        public BundleLoadingTask(string bundle, string fallbackBundle) : this(new BundlePath(bundle, fallbackBundle))
        {
            
        }

        protected override void DoStart()
        {
            base.DoStart();

            ManagerSingleton<ResourceStreamer>.Instance.RequestAssetBundle(bundleContainer.Bundle, OnBundleLoaded);
        }

        protected override Status DoExecute(float deltaTime)
        {
            return status;
        }

        void OnBundleLoaded(string bundle, RequestBundleResult result)
        {
            if (result == RequestBundleResult.Failed)
            {
                // A failed main bundle triggers one request for the fallback. If the fallback
                // fails too, the name equals FallbackBundle, so the task fails instead of
                // retrying. For example, with "a" and "b": "a" fails, "b" is requested, "b" fails,
                // and the status becomes Failed.
                if (bundleContainer.FallbackBundle != null && bundle != bundleContainer.FallbackBundle)
                {
                    ManagerSingleton<ResourceStreamer>.Instance.RequestAssetBundle(bundleContainer.FallbackBundle, OnBundleLoaded);
                }
                else
                {
                    Log.Bundles("Failed loading bundle " + bundle);
                    status = Status.Failed;
                }
            } else
            {
                Log.Bundles("Bundle loaded " + bundle);
                status = Status.Succeeded;
            }
        }
    }
    public class BundlePath
    {
        public string Bundle { get; private set; }
        public string FallbackBundle { get; private set; }

        public BundlePath(string bundle, string fallbackBundle = null)
        {
            Bundle = bundle;
            FallbackBundle = fallbackBundle;
        }

        /// <summary>
        /// Lets a plain bundle name be passed wherever a BundlePath is expected; the fallback is
        /// then null.
        /// </summary>
        public static implicit operator BundlePath(string bundle)
        {
            return new BundlePath(bundle);
        }
    }
}
