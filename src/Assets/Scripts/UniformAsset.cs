/*
 * Serializable link from an eUniform value to its streamed full-body texture. FullBody casts the
 * streamed object on each read and returns null when it is not a Texture2D.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class UniformAsset
    {
        public eUniform Uniform { get { return _uniform; } }
        public Texture2D FullBody { get { return _fullBodyTexture.Object as Texture2D; } }

        [SerializeField] private eUniform _uniform;
        [SerializeField] private StreamedObject _fullBodyTexture;
    }

}
