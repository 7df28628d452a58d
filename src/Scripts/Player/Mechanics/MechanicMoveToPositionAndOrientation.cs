/*
 * Moves a player's position and/or horizontal facing from a start to a target over a set time.
 * Each Proccess call resets the mechanic, stores the endpoints and activates it only if something
 * differs; Execute accumulates time and interpolates until the duration is reached, then
 * deactivates. Deactivation runs OnDeactivated, which resets every field, so a finished or
 * interrupted transition leaves no leftover state, and starting a new move or combined action
 * cancels the previous one.
 */
using UnityEngine;

namespace Game
{
    public class MechanicMoveToPositionAndOrientation : BaseMechanic
    {
		#region Private
		private Player _player;
        private bool _updateOrientation;
        private bool _updatePosition;
        /// <summary>
        /// True whenever no transition is running; Execute does nothing while it is set.
        /// </summary>
        private bool _transitionDone = true;

        private Vector3 _startPosition = Vector3.zero;
        private Vector3 _finalPosition = Vector3.zero;
        private Vector3 _startOrientation = Vector3.zero;
        private Vector3 _finalOrientation = Vector3.zero;

        private float _interpolationTime;
        private float _currentInterpolationTime;
		#endregion

		public MechanicMoveToPositionAndOrientation(Player player)
            : base()
        {
            _player = player;
            _type = MechanicsDefinition.MechanicType.eMechanic_MoveToPositionAndOrientation;

            // Status goes from NotCreated to Deactivated, which runs OnDeactivated and so Reset,
            // leaving all fields at their idle values.
            Activate(false);
        }

        #region Public
        public bool TransitionDone { get { return _transitionDone; } }
        #endregion

        protected override void OnDeactivated()
        {
            Reset();
        }

        public override void Execute(float deltaTime)
        {
            if(!_transitionDone)
            {
                // Time is added before interpolating, so the first frame already moves; Lerp and
                // Slerp clamp the fraction, so an overshoot snaps to the end. For example, a 1.0 s
                // transition with 0.4 s frames uses fractions 0.4, 0.8 and then 1.2 clamped to 1,
                // after which it finishes.
                _currentInterpolationTime += deltaTime;

                if(_updatePosition)
                {
                    UpdateTransitionPosition();
                }

                if(_updateOrientation)
                {
                    UpdateTransitionOrientation();
                }

                if(_currentInterpolationTime >= _interpolationTime)
                {
                    _transitionDone = true;

                    // Deactivation triggers Reset through OnDeactivated, clearing the endpoints
                    // and timers.
                    Activate(false);
                }
            }
        }

        public void ProccessMoveAndOrientationAction(Vector3 startPosition, Vector3 finalPosition, Vector3 startOrientation, Vector3 finalOrientation, float interpolationTime = 1.0f)
        {
            Reset();

            _interpolationTime = interpolationTime;
            _startPosition = startPosition;
            _finalPosition = finalPosition;
            _startOrientation = startOrientation;

            // A zero final orientation means move only; otherwise the target facing is flattened
            // onto XZ and normalized.
            if(finalOrientation.magnitude != 0.0f)
            {
                Vector3 finalOrientationVerticalized = finalOrientation;
                finalOrientationVerticalized.y = 0.0f;
                finalOrientationVerticalized.Normalize();
                _finalOrientation = finalOrientationVerticalized;
            }

            if(!_startPosition.Equals(_finalPosition))
            {
                _updatePosition = true;
                _transitionDone = false;

                Activate(true);
            }

            // The start facing is compared with the flattened, normalized target, so a start of
            // another length or with a Y component counts as different and is interpolated.
            if(finalOrientation.magnitude != 0.0f && !_startOrientation.Equals(_finalOrientation))
            {
                _updateOrientation = true;
                _transitionDone = false;

                Activate(true);
            }
        }

        public void ProccessMoveAction(Vector3 startPosition, Vector3 finalPosition, float interpolationTime = 1.0f)
        {
            Reset();

            _interpolationTime = interpolationTime;
            _startPosition = startPosition;
            _finalPosition = finalPosition;

            if(!_startPosition.Equals(_finalPosition))
            {
                _updatePosition = true;
                _transitionDone = false;

                Activate(true);
            }
        }

        public void ProccessOrientationAction(Vector3 startOrientation, Vector3 finalOrientation, float interpolationTime = 0.25f, bool forceFinalOrientation = false)
        {
            // A zero final orientation leaves the mechanic untouched, including any transition
            // already running.
            if(finalOrientation.magnitude != 0.0f)
            {
                Reset();

                _interpolationTime = interpolationTime;
                _startOrientation = startOrientation;

                Vector3 finalOrientationVerticalized = finalOrientation;
                finalOrientationVerticalized.y = 0.0f;
                finalOrientationVerticalized.Normalize();
                _finalOrientation = finalOrientationVerticalized;

                if(!_startOrientation.Equals(_finalOrientation))
                {
                    _updateOrientation = true;
                    _transitionDone = false;

                    Activate(true);
                }

                // Forcing snaps the player to the final facing through LookAt and then resets, so
                // nothing is interpolated even though the mechanic was just activated.
                if(forceFinalOrientation)
                {
                    GoToFinalOrientation();
                    Reset();
                }
            }
        }

        public void UpdateTransitionPosition()
        {
            // The fraction is elapsed time over total time; Lerp clamps it to [0,1].
            Vector3 currentPosition = Vector3.Lerp(_startPosition, _finalPosition, _currentInterpolationTime / _interpolationTime);
            _player.SetPosition(currentPosition);
        }

        public void UpdateTransitionOrientation()
        {
            Vector3 currentOrientation = Vector3.Slerp(_startOrientation, _finalOrientation, _currentInterpolationTime / _interpolationTime);
            _player.FaceDirection_XZ(currentOrientation);
        }

		private void GoToFinalPosition()
		{
			_player.SetPosition(_finalPosition);
		}

		private void GoToFinalOrientation()
		{
			// Looks at a point one unit along the flattened facing from the player's current
			// position.
			Vector3 lookAtPosition = _player.GetPosition() + _finalOrientation;
			_player.transform.LookAt(lookAtPosition, Vector3.up);
		}

		public void Reset()
        {
            // Deactivating first runs OnDeactivated, which calls Reset again; that nested call
            // finds the status already deactivated, clears the fields and returns, and this call
            // then clears them again.
            Activate(false);

            _transitionDone = true;
            _updateOrientation = false;
            _updatePosition = false;
            _interpolationTime = 0.0f;
            _currentInterpolationTime = 0.0f;
            _startPosition = Vector3.zero;
            _finalPosition = Vector3.zero;
            _startOrientation = Vector3.zero;
            _finalOrientation = Vector3.zero;
        }
    }
}
