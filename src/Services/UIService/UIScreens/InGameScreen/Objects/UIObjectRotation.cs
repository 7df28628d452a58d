/*
 * Spins a target object about its forward axis while rotation is enabled and looping is on, at
 * _rotationSpeed degrees per second. An optional starting angle is applied in Awake.
 * OnRotationEnable(false) stops the spin and restores the rotation captured before that starting
 * angle was added.
 */
using UnityEngine;

namespace Game
{
    public class UIObjectRotation : MonoBehaviour
    {
        [SerializeField]
        private GameObject _object = null;

        [SerializeField]
        private float _rotationSpeed = 0.0f;

        [SerializeField]
        private float _initialRotationAngle = 0.0f;

        [SerializeField]
        private bool _loopAnim = true;

        [SerializeField]
        private bool _clockWise = true;
        private float _clockWiseFactor = 1.0f;

        [SerializeField]
        private bool _isRotatingOnStart = false;
        private Quaternion _initialLocalRotation = Quaternion.identity;
        private bool _isRotating = false;

        protected void Awake()
        {
            if (_clockWise)
            {
                // The clockwise flag flips the sign applied to both the starting angle and the
                // per-frame spin.
                _clockWiseFactor = -1.0f;
            }

            // This is captured before the starting angle is applied, so disabling returns to the
            // pose without that offset.
            _initialLocalRotation = _object.transform.localRotation;
            _isRotating = _isRotatingOnStart;
            if ( _initialRotationAngle != 0.0f )
            { 
                _object.transform.Rotate(Vector3.forward, _clockWiseFactor * _initialRotationAngle);
            }
        }

        protected void Update()
        {
            // With _loopAnim false, Update never spins the object, even when enabled; only the
            // starting angle takes effect.
            if (_loopAnim && _isRotating)
            {
                Rotate();
            }
        }

        private void Rotate()
        {
            // The step scales with frame time, so a speed of 90 at 60 frames per second turns 1.5
            // degrees per frame.
            _object.transform.Rotate(Vector3.forward, _clockWiseFactor * _rotationSpeed * Time.deltaTime);
        }


        public void OnRotationEnable(bool aEnable)
        {
            if (aEnable)
            {
                _isRotating = true;
            }
            else
            {
                _isRotating = false;
                _object.transform.localRotation = _initialLocalRotation;
            }
        }

    }
}
