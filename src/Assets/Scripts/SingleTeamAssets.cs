/*
 * Serializable, read-only team record that links an eTeam value to its 3D logo object and large 2D
 * logo texture.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class SingleTeamAssets
    {
        public eTeam Team { get { return _team; } }
        public GameObject Logo3D { get { return _logo3d; } }
        public Texture2D BigLogo2d { get { return _bigLogo2d; } }

        [SerializeField] eTeam _team;
        [SerializeField] GameObject _logo3d;
        [SerializeField] Texture2D _bigLogo2d;
    }

}
