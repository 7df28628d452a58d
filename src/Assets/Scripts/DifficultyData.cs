/*
 * Serializable, read-only set of AI difficulty tuning values. Each property returns a private
 * field that is filled through serialization. The class neither checks nor derives these values;
 * callers read them as stored.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class DifficultyData
    {
        // Represents the difficulty of the current game referenced by this DifficultyData instance.
        public eAiDifficulty AiDifficulty { get { return _aiDifficulty; } }
        /// <summary>
        /// These global values cover fielding, throwing, baserunning and running. They are exposed
        /// unchanged, so any scaling or delay logic belongs to the callers.
        /// </summary>
        public float GlobalAiFieldingReactionDelay { get { return _globalAiFieldingReactionDelay; } }
        public float GlobalAiDivingCatchFactor { get { return _globalAiDivingCatchFactor; } }
        public float GlobalAiFieldingSpeedFactor { get { return _globalAiFieldingSpeedFactor; } }
        public float GlobalAiThrowingSpeedFactor { get { return _globalAiThrowingSpeedFactor; } }
        public float GlobalAiBaserunningReactionDelay { get { return _globalAiBaserunningReactionDelay; } }
        public float GlobalAiRunningSpeedFactor { get { return _globalAiRunningSpeedFactor; } }
        /// <summary>
        /// The safe and out limits are kept as two independent values. Nothing here checks their
        /// order relative to each other.
        /// </summary>
        public float ClosePlaySafeLimit { get { return _closePlaySafeLimit; } }
        public float ClosePlayOutLimit { get { return _closePlayOutLimit; } }
        public float Aggressiveness { get { return _aggressiveness; } }
        public float GlobalStealFrequency { get { return _globalStealFrequency; } }
        public float GlobalAiZoneFactor { get { return _globalAiZoneFactor; } }
        public float GlobalAiZSwingFactor { get { return _globalAiZSwingFactor; } }
        public float GlobalAiOSwingFactor { get { return _globalAiOSwingFactor; } }
        public float GlobalAiSpeedOffBatFactor { get { return _globalAiSpeedOffBatFactor; } }
        public float PositioningOffsetStandardDeviation { get { return _positioningOffsetStandardDeviation; } }
        public float SwingTimingOffsetStandardDeviation { get { return _swingTimingOffsetStandardDeviation; } }

        /// <summary>
        /// Fields without initializers, so any value the serialized data does not supply stays at
        /// 0, or at the first eAiDifficulty value.
        /// </summary>
        [SerializeField] private eAiDifficulty _aiDifficulty;
        [SerializeField] private float _globalAiFieldingReactionDelay;
        [SerializeField] private float _globalAiDivingCatchFactor;
        [SerializeField] private float _globalAiFieldingSpeedFactor;
        [SerializeField] private float _globalAiThrowingSpeedFactor;
        [SerializeField] private float _globalAiBaserunningReactionDelay;
        [SerializeField] private float _globalAiRunningSpeedFactor;
        [SerializeField] private float _closePlaySafeLimit;
        [SerializeField] private float _closePlayOutLimit;
        [SerializeField] private float _aggressiveness;
        [SerializeField] private float _globalStealFrequency;
        [SerializeField] private float _globalAiZoneFactor;
        /// <summary>
        /// The zone, Z-swing, O-swing and speed-off-bat factors are stored side by side with no
        /// relation enforced among them.
        /// </summary>
        [SerializeField] private float _globalAiZSwingFactor;
        [SerializeField] private float _globalAiOSwingFactor;
        [SerializeField] private float _globalAiSpeedOffBatFactor;
        /// <summary>
        /// The two standard deviations are stored as given; nothing here rejects negative values.
        /// </summary>
        [SerializeField] private float _positioningOffsetStandardDeviation;
        [SerializeField] private float _swingTimingOffsetStandardDeviation;
    }
}
