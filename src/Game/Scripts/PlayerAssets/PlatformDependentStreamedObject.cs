/*
 * Serializable set of per-platform StreamedObject wrappers that converts implicitly to T. The
 * conversion uses the Android entry when it is non-null and otherwise the mobile one, then reads
 * the wrapper's Object.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class PlatformDependentStreamedObject<T> where T : UnityEngine.Object
    {
        [SerializeField]
        private StreamedObject _console;

        [SerializeField]
        private StreamedObject _ps3;

        [SerializeField]
        private StreamedObject _ps4;

        [SerializeField]
        private StreamedObject _xbox360;

        [SerializeField]
        private StreamedObject _xboxOne;

        [SerializeField]
        private StreamedObject _mobile;

        [SerializeField]
        private StreamedObject _android;

        [SerializeField]
        private StreamedObject _iOS;

        public static implicit operator T(PlatformDependentStreamedObject<T> obj)
        {
            StreamedObject streamedObject = null;

            if (obj._android != null)
            {
                streamedObject = obj._android;
            }
            else
            {
                streamedObject = obj._mobile;
            }

            // The 'as' cast yields null, rather than throwing, when the object is not a T, and a
            // null wrapper also gives null.
            return streamedObject != null ? streamedObject.Object as T : null;
        }
    }

    /// <summary>
    /// These non-generic subclasses give the inspector concrete field types for GameObject and
    /// Texture2D.
    /// </summary>
    [Serializable]
    public class PlatformDependentStreamedGameObject : PlatformDependentStreamedObject<GameObject>
    {
    }

    [Serializable]
    public class PlatformDependentStreamedTexture : PlatformDependentStreamedObject<Texture2D>
    {
    }
}
