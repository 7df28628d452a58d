/*
 * Describes how the crowd reacts to one mood event: for the home side and for the away side, a
 * distribution between sitting and standing cheers. CrowdConstants holds a list of these and
 * exposes it through its MoodConstants getter.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class MoodConstants
    {
        #region Exposed variables

        [SerializeField] private MoodEvent _moodEvent;
        [SerializeField] private SpectatorMoodDistribution _homeEventDistribution;
        [SerializeField] private SpectatorMoodDistribution _awayEventDistribution;

        #endregion Exposed variables

        #region Accessors

        public MoodEvent MoodEvent
        {
            get { return _moodEvent; }
        }

        public SpectatorMoodDistribution HomeEventDistribution
        {
            get { return _homeEventDistribution; }
        }

        public SpectatorMoodDistribution AwayEventDistribution
        {
            get { return _awayEventDistribution; }
        }

        #endregion Accessors
    }

    /// <summary>
    /// Holds two serialized weights with no initializer, so both start at 0; nothing here requires
    /// them to add up to a set total.
    /// </summary>
    [Serializable]
    public class SpectatorMoodDistribution
    {
        #region Exposed variables

        [SerializeField] private float _sittingCheer;
        [SerializeField] private float _standingCheer;

        #endregion Exposed variables

        #region Accessors

        public float SittingCheer
        {
            get { return _sittingCheer; }
        }

        public float StandingCheer
        {
            get { return _standingCheer; }
        }

        #endregion Accessors
    }
}
