/*
 * Editor-set crowd settings: a scale, seat and color tuning values, and one mood entry per event.
 * Apart from the plain getters, GetRandomDelay draws from the simulation's shared random
 * generator, so SimulationManager's instance must exist when it is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CrowdConstants : ScriptableObject
    {
        #region Exposed variables

        [SerializeField] private Vector3 _scale;
        /// <summary>
        /// Read through the MoodConstants getter; each entry pairs a mood event with a home
        /// distribution and an away distribution.
        /// </summary>
        [SerializeField] private List<MoodConstants> _moodConstants;

        [SerializeField] private float _emptySeatProbability = 0.035f;
        [SerializeField] private float _localColorWeight = 5f;
        [SerializeField] private float _otherColorWeight = 1f;
        [SerializeField] private int _materialDivision = 8;
        [SerializeField] private int _localColorStartIndex = 6;
        [SerializeField] private float _maxDelay = 0.5f;

        #endregion Exposed variables

        #region Accessors

        public Vector3 Scale
        {
            get { return _scale; }
        }

        public float EmptySeatProbability
        {
            get { return _emptySeatProbability; }
        }

        public float LocalColorWeight
        {
            get { return _localColorWeight; }
        }

        public float OtherColorWeight
        {
            get { return _otherColorWeight; }
        }

        public int MaterialDivision
        {
            get { return _materialDivision; }
        }

        public int LocalColorStartIndex
        {
            get { return _localColorStartIndex; }
        }

        /// <summary>
        /// Multiplies NextFloat by 0.5; for example, a draw of 0.4 gives a delay of 0.2.
        /// </summary>
        public float GetRandomDelay()
        {
            return 0.5f * ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat();
        }

        public List<MoodConstants> MoodConstants
        {
            get { return _moodConstants; }
        }

        #endregion Accessors
    }
}
