/*
 * Stores three editor-set thresholds for the infield fly rule: a trigger height, an infield radius
 * and a maximum catcher distance, with defaults of 20, 40 and 3.
 */
using UnityEngine;

namespace Game
{
    public class InfieldFlyRuleConstants : ScriptableObject
    {
        #region Exposed variables

        [SerializeField] private float _triggerHeight = 20;
        [SerializeField] private float _infieldRadius = 40;
        [SerializeField] private float _maxCatcherDistance = 3;

        #endregion Exposed variables

        #region Accessors
        public float TriggerHeight
        {
            get { return _triggerHeight; }
        }

        public float InfieldRadius
        {
            get { return _infieldRadius; }
        }

        public float MaxCatcherDistance
        {
            get { return _maxCatcherDistance; }
        }
        #endregion Accessors
    }
}
