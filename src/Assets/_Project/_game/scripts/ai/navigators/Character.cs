using System;
using UnityEngine;
using Game;

namespace Game
{
    /// <summary>
    /// Base class for a playable character
    /// </summary>
    public abstract class Character : Sellaria_GameObject, IDisposable
    {
        /// <summary>
        /// In meter/second, used to make runner of different size have the same speed.
        /// This value is calculated using the speed at which the running animation looks good
        /// on the unscaled mesh.
        /// </summary>
        private const float kMaxUnscaledRunningSpeed = 8.57f;
        /// <summary>
        /// Minimum factor to scale the running animations
        /// </summary>
        private const float kMinimumSpeedFactor = 0.19f;

        /// <summary>
        /// AnimationType enum
        /// </summary>
        public enum AnimType
        {
            /// <summary>
            /// Values index both hash tables below, so their order must match the table entries.
            /// Count sizes the tables, and None (-1) is not a valid index there.
            /// </summary>
            None = -1,
            Idle = 0,
            Running,
            Throwing,
            Catch,
            RunningCatch,
            JumpingCatch,
            DivingCatch,
            StandingTag,
            RunningTag,
            FielderReady,
            HeadFirstSlide,
            FeetFirstSlide,
            ChangeDirection,
            PitcherSet,
            Pitching,
            PickOff,
            CatcherIdle,
            Batting,
            LoadSwing,
            Bunting,
            Swinging,
            StanceFromHoldBack,
            AvoidPitch,
            HitByPitch,
            Out,
            FlyOut,
            Safe,
            Foul,
            Fair,
            Count
        }
        /// <summary>
        /// IdleType
        /// </summary>
        public enum IdleType
        {
            /// <summary>
            /// Values index _idleBlendValues, so their order must match that table.
            /// </summary>
            Normal1,
            Normal2,
            ReadyToCatch,
            ReadyToRun
        }
        /// <summary>
        /// MoveType
        /// </summary>
        public enum MoveType
        {
            /// <summary>
            /// SetWalk, SetJog and SetRun write 0, 1 and 2 to move_type, which line up with these
            /// ordinals.
            /// </summary>
            Walk,
            Jog,
            Run
        }

        //animation blend value info
        private static readonly int[] _animTriggerHashes = new int[(int)AnimType.Count]
        {
            Mecanim.StringToHash("idle"),
            Mecanim.StringToHash("run"),
            Mecanim.StringToHash("fielder_throw"),
            Mecanim.StringToHash("fielder_catch"),
            Mecanim.StringToHash("fielder_catchrun"),
            Mecanim.StringToHash("fielder_catchjump"),
            Mecanim.StringToHash("fielder_catchdive"),
            0,
            0,
            Mecanim.StringToHash("fielder_ready"),
            Mecanim.StringToHash("runner_dive"),
            Mecanim.StringToHash("runner_slide"),
            Mecanim.StringToHash("change_direction"),
            Mecanim.StringToHash("pitcher_idle"),
            Mecanim.StringToHash("pitcher_pitch"),
            Mecanim.StringToHash("pitcher_pickoff"),
            Mecanim.StringToHash("catcher_idle"),
            Mecanim.StringToHash("batter_idle"),
            Mecanim.StringToHash("batter_load_swing"),
            Mecanim.StringToHash("batter_bunt"),
            Mecanim.StringToHash("batter_swing"),
            Mecanim.StringToHash("batter_swing_abort"),
            Mecanim.StringToHash("batter_avoid_pitch"),
            Mecanim.StringToHash("batter_hit_by_pitch"),
            Mecanim.StringToHash("umpire_out"),
            Mecanim.StringToHash("umpire_flyOut"),
            Mecanim.StringToHash("umpire_safe"),
            Mecanim.StringToHash("umpire_foul"),
            Mecanim.StringToHash("umpire_fair")
        };
        /// <summary>
        /// Parallel to _animTriggerHashes. StandingTag and RunningTag have a 0 trigger there, so
        /// after PlayAnim with one of them ClearCurrentAnim has no bool to clear.
        /// </summary>
        private static readonly int[] _animStateHashes = new int[(int)AnimType.Count]
        {
            Mecanim.StringToHash("Idle"),
            Mecanim.StringToHash("Run"),
            Mecanim.StringToHash("Fielder.Throw"),
            Mecanim.StringToHash("Catch.Catch"),
            Mecanim.StringToHash("Catch.RunningCatch"),
            Mecanim.StringToHash("Catch.JumpingCatch"),
            Mecanim.StringToHash("Catch.DiveCatch"),
            Mecanim.StringToHash("Tag.StandingTag"),
            Mecanim.StringToHash("Tag.RunningTag"),
            Mecanim.StringToHash("Fielder.Ready"),
            Mecanim.StringToHash("Runner.Dive"),
            Mecanim.StringToHash("Runner.Slide"),
            Mecanim.StringToHash("ChangeDirection"),
            Mecanim.StringToHash("Pitcher.Idle"),
            Mecanim.StringToHash("Pitcher.Pitch"),
            Mecanim.StringToHash("Pitcher.PickOff"),
            Mecanim.StringToHash("Catcher.Idle"),
            Mecanim.StringToHash("Idle.Idle"),
            Mecanim.StringToHash("LoadMotion.LoadSwing"),
            Mecanim.StringToHash("Bunt.ToBunt"),
            Mecanim.StringToHash("SwingMotion.Swing"),
            Mecanim.StringToHash("SwingMotion.HoldBack"),
            Mecanim.StringToHash("Batter.AvoidPitch"),
            Mecanim.StringToHash("Batter.HitByPitch"),
            Mecanim.StringToHash("Umpire.Out"),
            Mecanim.StringToHash("Umpire.FlyOut"),
            Mecanim.StringToHash("Umpire.Safe"),
            Mecanim.StringToHash("Umpire.Foul"),
            Mecanim.StringToHash("Umpire.Fair")
        };

        //idle type info
        private static readonly float[] _idleBlendValues = new float[]
        {
            0f, 0.5f, 1f, 1.5f
        };

        //shortstop idle type
        private static readonly float _shortStopIdleBlendValuesThreshold = 0.5f;
        /// <summary>
        /// Both ranges sit below the 0.5 threshold, at 0 to 0.05.
        /// </summary>
        private static readonly float[] _firstShortStopIdleBlendValues = new float[]
        {
            0f, 0.05f
        };
        /// <summary>
        /// Both ranges sit above the 0.5 threshold, at 0.95 to 1.
        /// </summary>
        private static readonly float[] _secondShortStopIdleBlendValues = new float[]
        {
            0.95f, 1f
        };

        //fielder idle type
        private static readonly float[] _fielderCrouchIdleBlendValues = new float[]
        {
            0f, 1f
        };

        //mecanim info
        private static readonly int _idleTypeHash = Mecanim.StringToHash("idle_type");
        private static readonly int _moveTypeHash = Mecanim.StringToHash("move_type");
        private static readonly int _runningSpeedHash = Mecanim.StringToHash("running_speed");

        /// <summary>
        /// Gets the mecanim controller
        /// </summary>
        public Mecanim Mecanim 
        {
            // The component is looked up lazily and cached. Unity's overloaded null test also
            // treats a destroyed component as null, which triggers the lookup again.
            get
            {
                if (null == _mecanim)
                {
                    _mecanim = gameObject.GetComponent<Mecanim>();
                }
                return _mecanim;
            }
            protected set 
            {
                // Comparing through the getter may run the lazy lookup before the assignment.
                if (value != Mecanim)
                {
                    _mecanim = value;
                }
            }
        }
        private Mecanim _mecanim;

        /// <summary>
        /// 0 means no animator bool is currently held true by this character.
        /// </summary>
        private int _currentAnimHash;
        private int _currentStateHash;

        /// <summary>
        /// The un-scaled speed factor (compare to the max speed)
        /// </summary>
        private float _unscaledRunningSpeedFactor;
        /// <summary>
        /// OnCameraModeChanged sets this during Init. Running speed is divided by it, so Init must
        /// run before SetRunningAnimationSpeed.
        /// </summary>
        private float _currentScaleFactor;

        public virtual bool IsNetworkObserver { get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; } }

        /// <summary>
        /// Gets the Animation event dispatcher
        /// </summary>
        public AnimationEventDispatcher AnimationEventDispatcher { get; protected set; }

        [SerializeField]
        private PlayerCommon _playerCommonPrefab;
        protected PlayerCommon _playerCommon;

        protected Character()
            : base()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            // Created in Awake, so it exists before Init. LookAtBall reads its weights.
            _playerCommon = Utilities.CreateAndAttachToObject(_playerCommonPrefab, transform);
        }

        protected override void OnDestroy()
        {
            // The factory is only notified while its singleton is valid.
            if (ManagerSingleton<PlayerFactory>.IsValid())
            {
                ManagerSingleton<PlayerFactory>.Instance.OnInstanceDestroyed(this);
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Init the character
        /// </summary>
        public virtual void Init(IExecute executer)
        {
            // Dispose removes exactly these handlers. IsNetworkObserver must read the same in both
            // calls, or the pause, reset and animation-reset handlers stay attached.
            _executer = executer;
            _executer.OnLogic += Execute;
            if (!IsNetworkObserver)
            {
                _executer.OnPauseChanged += OnPauseChanged;
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnAnimationReset += OnAnimationReset;
            }

            // Captured before OnCameraModeChanged rescales the transform. Reversing the order
            // would store an already scaled value and compound it.
            InitialScale = GetTransform().localScale;

            // The current mode is applied at once because the event only fires on later changes.
            OnCameraModeChanged(ManagerSingleton<CameraManager>.Instance.CurrentMode);
            ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
        }

        private void OnPauseChanged(bool paused, bool comeFromPauseMenu)
        {
            UpdateAnimatorSpeed();
        }

        private void UpdateAnimatorSpeed()
        {
            if (Mecanim != null)
            {
                // An animator speed of 0 freezes every animation while the simulation is paused.
                Mecanim.speed = ManagerSingleton<SimulationManager>.Instance.IsPaused ? 0 : 1;
            }
        }

        /// <summary>
        /// Executes the character
        /// </summary>
        /// <param name="deltaTime">The delta time to execute</param>
        public virtual void Execute(float deltaTime)
        {
            // This runs for network observers too, before their early return.
            if (IsLookingAtBall)
            {
                LookAtBall();
            }
            
            if (IsNetworkObserver)
            {
                return;
            }
        }

        /// <summary>
        /// Dispose the character
        /// </summary>
        public virtual void Dispose()
        {
            // Assumes Init ran, since _executer is only assigned there.
            _executer.OnLogic -= Execute;
            
            if (!IsNetworkObserver)
            {
                _executer.OnPauseChanged -= OnPauseChanged;
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnAnimationReset -= OnAnimationReset;
            }

            ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
        }

        /// <summary>
        /// Called when the ball animation is reset
        /// </summary>
        protected virtual void OnAnimationReset()
        {

        }

        /// <summary>
        /// Gets the displacement to given position with the given control
        /// </summary>
        /// <param name="target"/>
        /// <param name="maxDistance">The max distance the character will move on XZ plane</param>
        /// <returns></returns>
        public Vector3 GetMoveDisplacement(Vector3 target, float maxDistance)
        {
            // The result is clamped to maxDistance. With a target 3 m away and maxDistance 1, it
            // returns 1 m toward the target. With a target 0.5 m away, it returns the full 0.5 m,
            // so it never overshoots.
            Vector3 direction = target - GetPosition();
            //No scrubbing; move as little as possible
            if (direction.sqrMagnitude < maxDistance * maxDistance)
            {
                return direction;
            }

            return direction.normalized * maxDistance;
        }

        public virtual void MoveToward(Vector3 target, float maxDistance)
        {
            Vector3 displacement = GetMoveDisplacement(target, maxDistance);
            // Only X and Z are applied, so any height difference in the displacement is dropped.
            SetPosition_XZ(displacement + GetPosition());
        }

        /// <summary>
        /// Rotates the character toward the given position
        /// </summary>
        /// <param name="position">The position to face</param>
        /// <param name="speed">The faster it is, the faster the player will rotate</param>
        /// <param name="deltaTime"></param>
        /// <returns>True if the character is facing the given position</returns>
        public bool RotateToward(Vector3 position, float speed, float deltaTime)
        {
            Vector3 toward = position - GetPosition();
            // The sign of the cross product's y picks the turn direction toward the side the
            // target lies on. Angle and speed are in degrees.
            float side = -Mathf.Sign(Vector3.Cross(toward, GetTransform_Forward()).y);
            float angle = Vector3.Angle(GetTransform_Forward(), toward);
            float deltaAngle = speed * deltaTime;
            // The turn snaps to the remaining angle instead of overshooting. At 10 degrees left,
            // speed 180 and deltaTime 0.1, the step would be 18, so it turns 10 and returns true.
            if (deltaAngle > angle)
            {
                transform.Rotate(Vector3.up, side * angle);
                return true;
            }
            else
            {
                transform.Rotate(Vector3.up, side * deltaAngle);
                return false;
            }
        }

        /// <summary>
        /// Play the animation
        /// </summary>
        /// <param name="animType">AnimType</param>
        /// <param name="blend">Blend or CrossFade</param>
        /// <param name="crossFadeTime">If blend is true, use cross fade to transit to destination animation</param>
        /// <param name="normalizedTime">If blend is true, use normalized time to start the animation</param>
        public void PlayAnim(AnimType animType, bool blend = true, float crossFadeTime = 0f, float normalizedTime = 0f)
        {
            // The previous bool is cleared first so at most one trigger bool stays true.
            ClearCurrentAnim();

            _currentAnimHash = _animTriggerHashes[(int)animType];
            _currentStateHash = _animStateHashes[(int)animType];
            if (blend)
            {
                Mecanim.SetBool(_currentAnimHash, true);
            }
            else
            {
                // The trigger hash is still recorded on this path, so a later ClearCurrentAnim
                // sets that bool false.
                Mecanim.Crossfade(_currentStateHash, crossFadeTime, normalizedTime);
            }
        }

        /// <summary>
        /// Returns true if the animation type is playing
        /// </summary>
        /// <param name="animType">AnimType</param>
        /// <returns>true if animation is playing, false else</returns>
        public bool IsAnimPlaying(AnimType animType)
        {
            int animHash = _animTriggerHashes[(int)animType];
            return Mecanim.GetBool(animHash);
        }

        /// <summary>
        /// Returns true if the animation state is playing
        /// </summary>
        /// <param name="stateHash">AnimationStateHash</param>
        /// <returns>true if animation is playing, false otherwise</returns>
        public bool IsAnimPlaying(int stateHash)
        {
            // This compares the tag hash of layer 0, not the state name hash, so callers must pass
            // a tag hash.
            return Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == stateHash;
        }

        /// <summary>
        /// Clear the current animation
        /// </summary>
        public void ClearCurrentAnim()
        {
            if (_currentAnimHash != 0)
            {
                Mecanim.SetBool(_currentAnimHash, false);
                _currentAnimHash = 0;
            }
        }

        /// <summary>
        /// Clear animation
        /// </summary>
        /// <param name="animType">AnimType</param>
        public void ClearAnim(AnimType animType)
        {
            int animHash = _animTriggerHashes[(int)animType];
            Mecanim.SetBool(animHash, false);
        }

        /// <summary>
        /// Set walk mode running speed as much as we can.
        /// </summary>
        public void SetWalk()
        {
            SetMoveTypeBlendValue(0f);

            // Walk and jog fix running_speed at 1, ignoring the camera scale factor.
            Mecanim.SetFloat(_runningSpeedHash, 1);
        }

        /// <summary>
        /// Set jog mode running speed as much as we can.
        /// </summary>
        public void SetJog()
        {
            SetMoveTypeBlendValue(1f);

            Mecanim.SetFloat(_runningSpeedHash, 1);
        }

        /// <summary>
        /// Tell the animation to run with the given speed relative to the unscaled model.
        /// </summary>
        /// <param name="speed"/>In meter/seconds
        public void SetRun(float speed)
        {
            SetMoveTypeBlendValue(2f);
            
            SetRunningAnimationSpeed(speed);
        }

        /// <summary>
        /// Set move type blend value
        /// </summary>
        /// <param name="blendValue"></param>
        public void SetMoveTypeBlendValue(float blendValue)
        {
            Mecanim.SetFloat(_moveTypeHash, blendValue);
        }

        /// <summary>
        /// Set running animation speed. The current running speed is also updated.
        /// </summary>
        public void SetRunningAnimationSpeed(float runningSpeed)
        {
            //NOTE: the run animation has an average speed of kMaxUnscaledRunningSpeed (m/s) on the unscaled model.
            float unscaledSpeedFactor = 0f;
            // Speeds of 0.001 or less count as stopped and give a factor of 0.
            if (runningSpeed > 0.001f)
            {
                // The factor is clamped to the range 0.19 to 1. A speed of 4.285 gives 0.5, a
                // speed of 1 gives 0.117 raised to 0.19, and a speed of 10 gives 1.17 cut to 1.
                unscaledSpeedFactor = runningSpeed / kMaxUnscaledRunningSpeed;

                //NOTE: assumes a runner can run at his arbitrary maximum speed and uses an animation speed ratio accordingly 
                //This also fix a problem when passing runners gets stuck in a dead running animation
                unscaledSpeedFactor = Mathf.Min(1, Mathf.Max(kMinimumSpeedFactor, unscaledSpeedFactor));
            }
            _unscaledRunningSpeedFactor = unscaledSpeedFactor;

            // A larger model plays the cycle slower. A factor of 0.5 with scale 2 sends 0.25.
            Mecanim.SetFloat(_runningSpeedHash, _unscaledRunningSpeedFactor / _currentScaleFactor);
        }

        /// <summary>
        /// Get the blend value for idle type
        /// </summary>
        /// <param name="idleType">IdleType</param>
        /// <returns>The blend value</returns>
        public float GetIdleAnimBlendValue(IdleType idleType)
        {
            return _idleBlendValues[(int)idleType];
        }

        /// <summary>
        /// Gets the random normal idle blend value
        /// </summary>
        /// <returns>The random normal idle blend value</returns>
        public float GetRandomNormalIdleBlend()
        {
            // Normal1 (0) and Normal2 (0.5) are halved, so the result falls between 0 and 0.25.
            float low = _idleBlendValues[(int)IdleType.Normal1] * 0.5f;
            float high = _idleBlendValues[(int)IdleType.Normal2] * 0.5f;

            return UnityEngine.Random.value * (high - low) + low;
        }

        /// <summary>
        /// Gets the random fielder idle blend value
        /// </summary>
        /// <returns>The random fielder idle blend value</returns>
        public float GetRandomFielderIdleBlend()
        {
            //Generate value from using equal distribution probability between two idle stances
            int blend = UnityEngine.Random.Range(0, 2);
            // The integer Range excludes its upper bound, so blend is 0 or 1 with equal chance.
            if (blend == 0)
            {
                return 0.0f;
            }
            else
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// Gets a random blend value for the first short stop
        /// </summary>
        /// <returns>Random Value from _firstShortStopIdleBlendValues</returns>
        public float GetFirstInfielderIdleBlend()
        {
            // Gives 0 to 0.05, which stays under GetShortStopIdleBlendValuesThreshold.
            float low = _firstShortStopIdleBlendValues[0];
            float high = _firstShortStopIdleBlendValues[1];

            return UnityEngine.Random.value * (high - low) + low;
        }

        /// <summary>
        /// Gets a random blend value for the second short stop
        /// </summary>
        /// <returns>Random Value from _secondShortStopIdleBlendValues</returns>
        public float GetSecondInfielderIdleBlend()
        {
            // Gives 0.95 to 1, which stays over the threshold.
            float low = _secondShortStopIdleBlendValues[0];
            float high = _secondShortStopIdleBlendValues[1];

            return UnityEngine.Random.value * (high - low) + low;
        }

        /// <summary>
        /// Gets the short stop idle blend values threshold
        /// </summary>
        /// <returns>The threshold for how high up a short stop blend value can be before being first short stop idle pose</returns>
        public float GetShortStopIdleBlendValuesThreshold()
        {
            return _shortStopIdleBlendValuesThreshold;
        }

        /// <summary>
        /// Gets the current blend value
        /// </summary>
        /// <returns>The idle blend value</returns>
        public float GetCurrentIdleBlendValue()
        {
            return Mecanim.GetFloat(_idleTypeHash);
        }

        /// <summary>
        /// Sets the idle blend value
        /// </summary>
        /// <param name="blendValue">The idle blend value</param>
        public void SetIdleBlendValue(float blendValue)
        {
            Mecanim.SetFloat(_idleTypeHash, blendValue);
        }

        #region LookAt
        public void LookAtBall()
        {
            Baseball ball = ManagerSingleton<BallGameModel>.Instance.Baseball;
            // Observers always look at the ball. Others look only when they do not hold it, it is
            // live, and it is not below ground, with a 0.001 tolerance.
            if (IsNetworkObserver || (ball.Owner != this && !ManagerSingleton<BallGameModel>.Instance.IsBallDead && ball.GetPosition().y >= -0.001f))
            {
                Mecanim.SetLookAtPosition(ball.GetPosition());
                // Weights are global, body, head, eyes and clamp, and eyes are always 0 here.
                Mecanim.SetLookAtWeight(_playerCommon.LookAtGlobalWeight, _playerCommon.LookAtBodyWeight, _playerCommon.LookAtHeadWeight, 0, _playerCommon.LookAtRestraint);
            }
        }
        #endregion

        /// <summary>
        /// Hook in the method to handle Reset
        /// </summary>
        /// <param name="newHalfInning"></param>
        /// <param name="newBatter"></param>
        protected virtual void OnPlayReset(bool newHalfInning, bool newBatter)
        {

        }

        /// <summary>
        /// Subscribe to the AnimationEventDispatcher
        /// </summary>
        protected virtual void SubscribeAnimationEvents()
        {
            // An existing dispatcher on the Animator's object is reused, so repeated calls never
            // stack components.
            AnimationEventDispatcher = Mecanim.Animator.gameObject.GetComponent<AnimationEventDispatcher>();
            if (null == AnimationEventDispatcher)
            {
                AnimationEventDispatcher = Mecanim.Animator.gameObject.AddComponent<AnimationEventDispatcher>();
            }
        }
        /// <summary>
        /// Unsubscribe from the AnimationEventDispatcher
        /// </summary>
        protected virtual void UnsubscribeAnimationEvents()
        {

        }

        /// <summary>
        /// The initial scale of the character
        /// </summary>
        public Vector3 InitialScale
        {
            get;
            protected set;
        }

        /// <summary>
        /// Called when the camera mode is changed to scale up legs
        /// </summary>
        /// <param name="mode"></param>
        protected virtual void OnCameraModeChanged(CameraMode mode)
        {
            // Modes other than Fielding, Bat and Cutscene keep a scale of 1.
            float currentScaleFactor = 1.0f;
            switch (mode)
            {
                case CameraMode.Fielding:
                    currentScaleFactor = ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale;
                    break;
                case CameraMode.Bat:
                case CameraMode.Cutscene:
                    currentScaleFactor = ManagerSingleton<CameraManager>.Instance.CameraConstants.BattingViewScale;
                    break;
            }
            _currentScaleFactor = currentScaleFactor;

            // Running speed is reapplied so the animation matches the new scale without waiting
            // for the next SetRun.
            Mecanim.SetFloat(_runningSpeedHash, _unscaledRunningSpeedFactor / _currentScaleFactor);
            // Scaling starts from InitialScale rather than the current scale, so repeated mode
            // changes never compound.
            GetTransform().localScale = InitialScale * _currentScaleFactor;
        }

        /// <summary>
        /// Resets the local transform of the model
        /// </summary>
        protected void ResetLocalTransform()
        {
            // Child model offsets are cleared so the synced root position and rotation alone place
            // the model.
            Transform modelTransform = Mecanim.transform;
            if (null != modelTransform)
            {
                modelTransform.localPosition = Vector3.zero;
                modelTransform.localRotation = Quaternion.identity;
            }
        }

        private IExecute _executer;

        public bool IsLookingAtBall { get; set; }
        protected virtual void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
            bool isLookingAtBall = false;
            Vector3 pos = Vector3.zero;
            Quaternion rot = Quaternion.identity;

            // Writer and reader must keep the same order: position, rotation, then the look flag.
            if (stream.isWriting)
            {
                pos = GetPosition();
                stream.Serialize(ref pos);

                rot = GetRotation();
                stream.Serialize(ref rot);

                isLookingAtBall = IsLookingAtBall;
                stream.Serialize(ref isLookingAtBall);
            }
            else
            {
                stream.Serialize(ref pos);
                SetPosition(pos);

                stream.Serialize(ref rot);
                SetRotation(rot);

                // This runs after the root pose is applied, so leftover model offsets do not shift
                // the received pose.
                ResetLocalTransform();

                stream.Serialize(ref isLookingAtBall);
                IsLookingAtBall = isLookingAtBall;
            }
        }
    }
}
