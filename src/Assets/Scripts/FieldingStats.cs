/*
 * Serializable fielding stats that expose one stored error probability along with the inherited
 * Id.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class FieldingStats : BaseStats
    {
        public float ErrorProbability { get { return _errorProbability; } }

        [SerializeField] private float _errorProbability;
    }
}
