/*
 * Lets an implementing type expose a Unity AssetBundle through a read-only property.
 */
using UnityEngine;


namespace GameFramework.Bundle
{
    public interface IAssetBundleProvider
    {
        AssetBundle AssetBundle
        {
            get;
        }
    }
}
