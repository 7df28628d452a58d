/*
 * Serializable set of per-platform asset references, with optional high-quality variants, that
 * converts implicitly to a single T. When QualityManager reports High quality, the Android
 * high-quality asset is used if set, then the mobile high-quality one. Otherwise, or when neither
 * high-quality asset is set, the Android asset is used if set, and the mobile asset is the last
 * resort.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class PlatformDependentObject<T> where T : UnityEngine.Object
    {
        [SerializeField]
        private T _console;

        [SerializeField]
        private T _ps3;

        [SerializeField]
        private T _ps4;

        [SerializeField]
        private T _xbox360;

        [SerializeField]
        private T _xboxOne;

        [SerializeField]
        private T _mobile;

        [SerializeField]
        private T _android;

        [SerializeField]
        private T _iOS;

        [SerializeField]
        private T _mobileHighQuality;

        [SerializeField]
        private T _androidHighQuality;

        [SerializeField]
        private T _iOSHighQuality;

        public static implicit operator T(PlatformDependentObject<T> obj)
        {
            // At High quality with neither high-quality asset assigned, control falls through to
            // the normal Android-then-mobile choice.
            if (QualityManager.GetCurrentQuality() == QualityManager.eQuality.High)
            {
                // These != null checks use UnityEngine.Object's overloaded equality, so an
                // unassigned or destroyed reference counts as null.
                if (obj._androidHighQuality != null)
                {
                    return obj._androidHighQuality;
                }

                if (obj._mobileHighQuality != null)
                {
                    return obj._mobileHighQuality;
                }
            }

            if (obj._android != null)
            {
                return obj._android;
            }

            // Returns null when the mobile asset is unassigned as well.
            return obj._mobile;
        }
    }

    /// <summary>
    /// These non-generic subclasses give the inspector concrete field types for GameObject, Texture
    /// and UIAtlas.
    /// </summary>
    [Serializable]
    public class PlatformDependentGameObject : PlatformDependentObject<GameObject>
    {
    }

    [Serializable]
    public class PlatformDependentTexture : PlatformDependentObject<Texture>
    {
    }

    [Serializable]
    public class PlatformDependentAtlas : PlatformDependentObject<UIAtlas>
    {
    }
}
