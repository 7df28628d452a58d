using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A plain serializable class, not an asset, so its values are stored inside the UIConstants
    /// asset that holds it.
    /// </summary>
    [Serializable]
    public class HudConstants
    {
        /// <summary>
        /// XOffsetMultiplier, Is simply multiplied by the length of the swing indicator, effectively
        /// creating a fixed-width horizontal locator for future upward offsets with respect to the
        /// normalized swing indicator, (0, 0).
        /// </summary>
        [SerializeField]
        private float _xOffsetMultiplier;

        /// <summary>YOffsetMultiplier, Is simply multiplied by the length of the swing
        /// indicator, effectively creating a fixed-width vertical, which acts as a scaler
        /// relative to the normalized swing indicator, (0,0), over time.</summary>
        [SerializeField]
        private float _yOffsetMultiplier;

        [SerializeField]
        private float _runnerTrackerCatchUpOffset;
        [SerializeField]
        private float _runnerTrackerHoldBackOffset;

        public float XOffsetMultiplier
        {
            get { return _xOffsetMultiplier; }
        }
        public float YOffsetMultiplier
        {
            get { return _yOffsetMultiplier; }
        }

        public float RunnerTrackerCatchUpOffset
        {
            get { return _runnerTrackerCatchUpOffset; }
        }

        public float RunnerTrackerHoldBackOffset
        {
            get { return _runnerTrackerHoldBackOffset; }
        }
    }

    /// <summary>
    /// An asset that holds the HUD tuning values. Callers read them through HudConstants, which has
    /// getters only.
    /// </summary>
    public class UIConstants : ScriptableObject
    {
        [SerializeField]
        private HudConstants _hudConstants;

        public HudConstants HudConstants
        {
            get { return _hudConstants; }
        }
    }
}
