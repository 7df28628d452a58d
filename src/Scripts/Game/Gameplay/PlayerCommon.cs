/*
 * Holds look-at weights set in the inspector and exposes them read-only. They include global, body
 * and head weights plus a restraint value, defaulting to 1, 0.2, 0.8 and 0.5.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Player variables which should remain static between games.
	/// </summary>
	public class PlayerCommon : MonoBehaviour
	{
        [SerializeField] float _lookAtGlobalWeight = 1f;
        [SerializeField] float _lookAtBodyWeight = 0.2f;
        [SerializeField] float _lookAtHeadWeight = 0.8f;
        [SerializeField] float _lookAtRestraint = 0.5f;

        public float LookAtGlobalWeight
        {
            get { return _lookAtGlobalWeight; }
        }

        public float LookAtBodyWeight
        {
            get { return _lookAtBodyWeight; }
        }

        public float LookAtHeadWeight
        {
            get { return _lookAtHeadWeight; }
        }

        public float LookAtRestraint
        {
            get { return _lookAtRestraint; }
        }
	}
}
