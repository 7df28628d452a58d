using UnityEngine;
using System;

namespace Game
{
    /// <summary>
    /// Reference to an asset that is streamed with the game's bundles: the inspector keeps its path only,
    /// and the asset is taken from the loaded bundles (or the resources) the first time it is asked for.
    /// </summary>
    [Serializable]
    public class StreamedObject
    {
        [SerializeField]
        private string _assetPath = string.Empty;

        [NonSerialized]
        private UnityEngine.Object _object = null;

        public string AssetPath
        {
            get
            {
                return _assetPath;
            }
        }

        public UnityEngine.Object Object
        {
            get
            {
                if (_object == null && !string.IsNullOrEmpty(_assetPath))
                {
                    string assetName = AssetName;
                    if (!ResourceStreamer.IsValid() || !ResourceStreamer.Instance.TryGetAsset(assetName, out _object))
                    {
                        _object = Resources.Load(assetName);
                    }
                }

                return _object;
            }
        }

        private string AssetName
        {
            get
            {
                int extensionIndex = _assetPath.LastIndexOf('.');
                return (extensionIndex > _assetPath.LastIndexOf('/')) ? _assetPath.Substring(0, extensionIndex) : _assetPath;
            }
        }
    }
}
