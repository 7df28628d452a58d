using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The pictures of the uniforms shown in the uniform menus: for each team, a picture for each kind of uniform.
    /// </summary>
    public class UniformTexturesBank : ScriptableObject
    {
        /// <summary>
        /// The uniforms of a team's uniform menu, by their place in it.
        /// </summary>
        public enum eUniformId
        {
            Home = 0,
            Away,
            Orange,
        }

        [Serializable]
        public class UniformTextureInfo
        {
            public eUniformType Type;
            public Texture2D Texture;
        }

        [Serializable]
        public class TeamUniformInfo
        {
            public eTeam Team;
            public UniformTextureInfo[] Uniform = new UniformTextureInfo[0];
        }

        [SerializeField]
        private TeamUniformInfo[] _teamUniformInfos = new TeamUniformInfo[0];

        public TeamUniformInfo[] TeamUniformInfos
        {
            get { return _teamUniformInfos; }
        }
    }
}
