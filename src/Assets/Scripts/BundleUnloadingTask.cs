/*
 * Task that releases an asset bundle through the ResourceStreamer singleton. It picks the main
 * bundle if that bundle is loaded or requested, and otherwise the fallback. DoExecute returns the
 * status that DoStart or the release callback set.
 */
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
    public class BundleUnloadingTask : Task
    {
        Status status;
        BundlePath bundleContainer;

        public BundleUnloadingTask(BundlePath bundleContainer)
        {
            this.bundleContainer = bundleContainer;
        }

        public BundleUnloadingTask(string bundle, string fallbackBundle) : this(new BundlePath(bundle, fallbackBundle))
        {
            
        }

        protected override void DoStart()
        {
            base.DoStart();
            string bundle = null;

            // The main bundle is checked first, so when both are loaded only the main one is
            // released.
            if (ManagerSingleton<ResourceStreamer>.Instance.IsBundleLoadedOrRequested(bundleContainer.Bundle))
            {
                bundle = bundleContainer.Bundle;
            } else if (ManagerSingleton<ResourceStreamer>.Instance.IsBundleLoadedOrRequested(bundleContainer.FallbackBundle))
            {
                bundle = bundleContainer.FallbackBundle;
            }
            
            if (bundle != null)
            {
                ManagerSingleton<ResourceStreamer>.Instance.ReleaseAssetBundle(bundle, OnBundleUnloaded);        
            }
            else
            {
                // When neither bundle is loaded or requested, the task fails at once and no
                // release is issued.
                status = Status.Failed;
            }
        }

        protected override Status DoExecute(float deltaTime)
        {
            return status;
        }

        void OnBundleUnloaded(string bundle, ReleaseBundleResult result)
        {
            Log.Bundles("Bundle unloaded " + bundle);
            // The release result is not inspected; every callback marks the task Succeeded.
            status = Status.Succeeded;
        }
    }
}
