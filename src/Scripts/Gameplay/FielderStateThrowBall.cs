/*
 * Drives a fielder through one throw or pick-off. In caches the throw type and target location,
 * attaches the ball to its owner and picks the animation. Execute starts that animation once play
 * time reaches ThrowStartTime, and the animator's throw-ball event sets a flag that the next
 * Execute turns into the actual release, which computes a ballistic launch, dispatches the throw
 * and resets the fielder's throw data. The state returns to idle either on the throw-ended
 * animation event or once the animator has left the throw state after release. In and Out
 * subscribe and unsubscribe the two animation callbacks, so they fire only while this state is
 * active.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	// throwing
	public class FielderStateThrowBall : FielderState
    {
        /// <summary>
        /// Compared against the layer 0 current and next state hashes after release; if the
        /// controller's path for the throw state differs, the state leaves for idle on the first
        /// Execute after the release.
        /// </summary>
        private static readonly int _kThrowStateHash = Animator.StringToHash("Fielder.Throw"); // watchout state name

        private bool _ballThrown;
        private bool _throwAnimationStarted;
        /// <summary>
        /// Set from the animation callback and consumed at the top of Execute, so the release
        /// happens inside the state update rather than inside the animator event.
        /// </summary>
        private bool _throwballAnimEvent;
        private eThrowType _throwType;

        private Character.AnimType _throwAnimType;
        /// <summary>
        /// Cached in In and used both to aim the fielder when the animation starts and to aim the
        /// ball at release.
        /// </summary>
        private ThrowLocation _throwLocation;

        public override bool In()
        {
            base.In();

            _fielder.AnimationEventDispatcher.OnThrowballAnimEvent += OnThrowballAnimEvent;
            _fielder.AnimationEventDispatcher.OnThrowEndedAnimEvent += OnThrowEndedAnimEvent;

            _ballThrown = false;
            // Cached because Throwball ends with _fielder.Throw.Reset(), after which the fielder's
            // own throw data no longer holds this type.
            _throwType = _fielder.Throw.Type;
            _throwAnimationStarted = false;
            _throwballAnimEvent = false;

            Baseball.AttachToOwner(true);

            //get throw animation type
            if(_throwType == eThrowType.PickOff)
            {
				// Pick-offs toward the pitch-out location reuse the pitching animation from the
				// stretch; other pick-offs use the pick-off animation with a blend value chosen
				// from the target location.
				if(_fielder.Throw.LocationType == eThrowLocation.ke_PitchOut)
				{
                    _fielder.SetPitchFromStretch(true); // it's a pitcher!
					_throwAnimType = Character.AnimType.Pitching;
				}
				else
				{
					_fielder.SetPickOffBlendValue(_fielder.Throw.LocationType);
					_throwAnimType = Character.AnimType.PickOff;
				}
			}
			else
			{
				_throwAnimType = Character.AnimType.Throwing;
			}

			_throwLocation = _fielder.GetThrowLocation();

			return true;
        }

        public override bool Execute()
        {
            bool res = base.Execute();

            // A release flagged by the animation event since the last update is performed first,
            // so on that frame _ballThrown is already true below.
            if(_throwballAnimEvent)
            {
                Throwball();
            }

            float elapsedTime = SimulationManager.Instance.CurrentPlayTime;

            if(!_ballThrown)
            {
                // start throw anim
                if(elapsedTime >= _fielder.ThrowStartTime && !_throwAnimationStarted)
                {
                    // Only the distance bucket is used here, to pick the throw animation variant;
                    // the distance is computed again at release.
                    Fielder.eThrowDistance throwDistance;
                    float distance = _fielder.GetThrowDistance(_fielder.GetXZPosition(), _throwLocation.Type, out throwDistance);

                    _fielder.SetThrowAnim(throwDistance);
                    _fielder.PlayAnim(_throwAnimType, false, 0.05f, 0.0f);

                    // Pick-offs keep the fielder's current facing; other throws stop the
                    // move/orientation mechanic so it cannot override the facing set next.
                    if(_throwAnimType != Character.AnimType.PickOff)
                    {
                        _fielder.MechanicsHandler.GetMechanicMoveToPositionAndOrientation().Activate(false);

                        // orient fielder
                        _fielder.FaceDirection_XZ((_throwLocation.FieldingPosition - _fielder.GetPosition()));
                    }

                    if(_throwType == eThrowType.PickOff)
                    {
                        _fielder.PitchStarted = true; // it's a pitcher (for pitchout)
                    }

                    _throwAnimationStarted = true;
                    _fielder.SetRunningAnimationSpeed(0.0f);
                }
            }
            else
            {
                AnimatorStateInfo curAnimState = _fielder.Mecanim.GetCurrentAnimatorStateInfo(0);
                AnimatorStateInfo nextAnimState = _fielder.Mecanim.GetNextAnimatorStateInfo(0);

                // After release, the state ends once layer 0 is neither in nor transitioning to
                // the throw state; the throw-ended event is a second way out.
                if(curAnimState.nameHash != _kThrowStateHash && nextAnimState.nameHash != _kThrowStateHash)
                {
                    GetSM().ChangeState(typeof(FielderStateIdle));
                }
            }

			return res;
        }

        public override void Out()
        {
            base.Out();

            _fielder.AnimationEventDispatcher.OnThrowballAnimEvent -= OnThrowballAnimEvent;
            _fielder.AnimationEventDispatcher.OnThrowEndedAnimEvent -= OnThrowEndedAnimEvent;
        }

        /// <summary>
        /// Reports a pick-off to the game model with the throw's target location; ordinary throws
        /// dispatch nothing here.
        /// </summary>
        void CheckPickOffAttempt()
        {
            if(_throwType == eThrowType.PickOff)
            {
                BallGameModel.Instance.DispatchPickOffPerformed(_fielder.Throw.LocationType);
            }
        }

        #region AnimEvents

        void OnThrowballAnimEvent(AnimationEvent animEvent)
        {
            _throwballAnimEvent = true;
        }

        void Throwball()
        {   
            _throwballAnimEvent = false;

            // throw ball
            Vector3 fielderPosition = _fielder.GetPosition();
            // The release point starts at the fielder's XZ position, at the ball's current height.
            fielderPosition.y = Baseball.GetPosition().y;

            Fielder coveringFielder = BallGameModel.Instance.FielderDispatcher.GetCoveringFielder(_throwLocation.Type);

            Vector3 throwDirection = _throwLocation.FieldingPosition - _fielder.GetPosition();

            Fielder.eThrowDistance throwDistance;
            float distance = _fielder.GetThrowDistance(_fielder.GetXZPosition(), _throwLocation.Type, out throwDistance);

            // Throws longer than the fielder's arm are shortened: for a 40 m target with
            // MaxThrowDistance 30 the ball is aimed 30 m along the same horizontal direction,
            // landing short.
            float thrownDistance = System.Math.Min(distance, _fielder.MaxThrowDistance);
            
            // The target lies thrownDistance along the flattened direction from the fielder, at
            // the reception height; the release point is then pushed forward along that direction
            // by the release distance for the distance bucket.
            Vector3 targetPosition = thrownDistance * throwDirection.WithY(0).normalized + fielderPosition.WithY(_fielder.FielderConstants.ThrowReceptionHeight);
            Vector3 targetDirection = (targetPosition - fielderPosition).WithY(0).normalized;
            fielderPosition += targetDirection * _fielder.FielderConstants.GetThrowReleaseDistance(throwDistance);

			// Flight time is the time remaining from now until ThrowMinCatchTime.
			Vector3 velocity = BallisticTrajectory.GetLaunchVelocity(fielderPosition, targetPosition, _fielder.ThrowMinCatchTime - SimulationManager.Instance.CurrentPlayTime, _fielder.GetCurrentThrowSpeed(), Physics.gravity.y);

			Baseball.Throw(fielderPosition, velocity, _fielder.ThrowTime);

			// Arrival uses the full distance, not the capped one, over the ball's horizontal
			// launch speed; for example, 40 m at 20 m/s gives 2 s after the trajectory start.
			float timeTillReach = distance / Baseball.Trajectory.StartHorizontalVelocity.magnitude;
            float timeOfFieldingReached = Baseball.Trajectory.StartTime + timeTillReach;

            BallGameModel.Instance.DispatchBallThrownAttempt(_fielder, coveringFielder, _throwLocation.Type, timeOfFieldingReached, _throwType);

            // With no queued action, the fielder is reported available with no location.
            if(_fielder.NextAction == null)
            {
				BallGameModel.Instance.FielderDispatcher.OnFielderAvailable(_fielder, eThrowLocation.ke_None);
			}

            _ballThrown = true;

            // throw event
            CheckPickOffAttempt();

            // Must stay after CheckPickOffAttempt, which reads the throw's location type before
            // this clears it.
            _fielder.Throw.Reset();
        }

        void OnThrowEndedAnimEvent(AnimationEvent animEvent)
        {
            GetSM().ChangeState(typeof(FielderStateIdle));
        }
		#endregion
	}
}
