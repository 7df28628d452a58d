/*
 * Singleton manager, kept across scene loads, that holds the team and uniform asset lists. In
 * Awake it builds a dictionary from eUniform to UniformAsset out of the serialized uniform list.
 * It also builds player picture paths from fixed folder constants and a player id, and fetches the
 * textures from the ResourceStreamer.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Game
{
    public class TeamAssets : ManagerSingleton<TeamAssets>
    {
        #region Inherited

        protected override void Awake()
        {
            base.Awake();

            DontDestroyOnLoad(gameObject);

            _uniforms = new Dictionary<eUniform, UniformAsset>();

            foreach (var u in _uniformList)
            {
                // Dictionary.Add throws on a repeated key, so each eUniform may appear only once
                // in _uniformList.
                _uniforms.Add(u.Uniform, u);
            }
        }

        protected override void Init()
        {
            Validate();
        }

        #endregion // Inherited


        #region Public/Exposed

        public const string kAssetFileBasePath = "Assets/_UI/TexturesNotLoadedInAtlases/PitcherSelection/";
        public const string kAssetFileBatterSmallPicturePath = "Small_Batter/small_";
        public const string kAssetFilePitcherSmallPicturePath = "Small_Pitcher/small_";
        public const string kAssetFilePitcherBigPicturePath = "Big_Pitcher/Big_";

        public List<SingleTeamAssets> Teams { get { return _teams; } }
        /// <summary>
        /// Filled in Awake, so it is null before Awake runs.
        /// </summary>
        public Dictionary<eUniform, UniformAsset> Uniforms { get { return _uniforms; } }

        public Texture2D GetPlayerPicture(int id, bool isPitcher, bool smallPicture)
        {
            UnityEngine.Object obj;
            StringBuilder fullPathBuilder = new StringBuilder();
            fullPathBuilder.Append(kAssetFileBasePath);

            if (isPitcher)
            {
                // Only pitchers have a big picture; batters always get the small path, and
                // smallPicture is ignored for them.
                fullPathBuilder.Append(smallPicture ? kAssetFilePitcherSmallPicturePath : kAssetFilePitcherBigPicturePath);
            }
            else
            {
                fullPathBuilder.Append(kAssetFileBatterSmallPicturePath);
            }

            // For example, a pitcher with id 42 and a small picture gives
            // "Assets/_UI/TexturesNotLoadedInAtlases/PitcherSelection/Small_Pitcher/small_42".
            fullPathBuilder.Append(id);

            if (!ResourceStreamer.Instance.TryGetAsset(fullPathBuilder.ToString(), out obj))
            {
                obj = null;
            }

            // Returns null both when the asset is missing and when it is not a Texture2D.
            return obj as Texture2D;
        }
        #endregion // Public/Exposed
        #region Private/Internal

        [SerializeField] private List<SingleTeamAssets> _teams;
        [SerializeField] private List<UniformAsset> _uniformList;

        private Dictionary<eUniform, UniformAsset> _uniforms;

        private void Validate()
        {
        }
        #endregion // Private/Internal
    }
}
