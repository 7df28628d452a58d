/*
 * Serializable set of per-platform asset paths that converts implicitly to the loaded asset of
 * type T. The conversion uses the Android path when it is non-empty and otherwise the mobile path,
 * strips the file extension, and asks the ResourceStreamer singleton for the asset by the
 * remaining name. The other platform paths are serialized but are not read by this conversion.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// NOTE This implicit cast operator is not NULL safe! (2nd is acceptable)
    /// </summary>
    /// <typeparam name="T">Texture or GameObject, or Mesh, etc.</typeparam>
    [Serializable]
    public class PlatformDependentAssetPath<T> where T : UnityEngine.Object
    {
        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _console;

        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _ps3;

        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _ps4;

        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _xbox360;

        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _xboxOne;

        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _mobile;

        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _android;

        [SerializeField]
        [ObjectPath(typeof (UnityEngine.Object), false)]
        private string _iOS;

        public static implicit operator T(PlatformDependentAssetPath<T> obj)
        {
            string path = obj._console;

            if (!string.IsNullOrEmpty(obj._android))
            {
                path = obj._android;
            }
            else
            {
                path = obj._mobile;
            }

            UnityEngine.Object asset = null;
            // Removes everything from the last '.' onward, e.g. "Textures/Cap.png" becomes
            // "Textures/Cap"; the chosen path must contain a '.', because LastIndexOf returns -1
            // otherwise and Substring throws.
            string assetName = path.Substring(0, path.LastIndexOf('.'));
            ManagerSingleton<ResourceStreamer>.Instance.TryGetAsset(assetName, out asset);

            // A null asset passes through the cast as null, and an object that is not a T throws
            // InvalidCastException.
            return (T) asset;
        }
    }

    /// <summary>
    /// Gives Texture2D path fields a concrete, non-generic type.
    /// </summary>
    [Serializable]
    public class PlatformDependentTexturePath : PlatformDependentAssetPath<Texture2D>
    {
    }
}
