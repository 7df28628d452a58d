/*
 * Controls the batter standing in the box. Each frame it puts the model back at height 0 if it
 * stays below -1, runs the transitions, moves the batter by the controller's displacement clamped
 * to the batter's box, and loads the swing once a pitch is in flight. Until the swing is loaded,
 * it also fires random idle animations.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(RunnerStateMachine))]
    public class RunnerStateBatting : RunnerState
    {
        /// <summary>
        /// Random idle animations come every 5 to 9 seconds: this base delay plus or minus the
        /// variation below.
        /// </summary>
        private const float _kBaseDelayBetweenRandomIdleAnim = 7f;
        private const float _kRandomIdleAnimDelayVariation = 2f;
        private const float _kShowBatterTimer = 0.25f;

        private static readonly int _kIdlingTagHash = Mecanim.StringToHash("Idling");

        /// <summary>
        /// Set when the load-swing animation starts. It blocks a second load and stops random idle
        /// animations until the state is entered again.
        /// </summary>
        private bool _swingLoaded;

        private float _currentShowBatterTimer;

        private float _nextIdleRandomAnimTime = float.MaxValue;



        public override bool In()
        {
            _swingLoaded = false;
            _currentShowBatterTimer = 0f;
            Runner.SetRunningAnimationSpeed(0f);
            // Any FixedBodyTypeCheat other than None replaces the player's own body type for the
            // stance.
            Runner.SetBattingStance(ManagerSingleton<BallGameModel>.Instance.FixedBodyTypeCheat == eBodyType.None
                ? Runner.PlayerData.BodyType
                : ManagerSingleton<BallGameModel>.Instance.FixedBodyTypeCheat);
            Runner.PlayAnim(Runner.HoldBack ? Character.AnimType.StanceFromHoldBack : Character.AnimType.Batting, true, 0f, 0f);
            Runner.EnableBaseballBatOnReset = true;
            Runner.EnableBat(true);
            _nextIdleRandomAnimTime = GetNextRandomIdleAnimTime();
            return false;
        }

        public override bool Execute()
        {
            // The timer adds up time spent below -1 and is reset only on entry and after each
            // snap. After more than 0.25 s the batter is set back to height 0, keeping x and z.
            if (gameObject.transform.position.y < -1f)
            {
                _currentShowBatterTimer += Time.deltaTime;
                if (_currentShowBatterTimer > _kShowBatterTimer)
                {
                    _currentShowBatterTimer = 0f;
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z);
                }
            }
            if (GetSM().ExecuteTransitions())
            {
                return true;
            }
            Move();
            var gameModel = ManagerSingleton<BallGameModel>.Instance;
            // The swing loads once per entry, only after a pitch that was not caught and only
            // while the layer 0 animator state is tagged Idling.
            var loadSwing = !_swingLoaded
                            && gameModel.WasBallPitched
                            && !gameModel.WasPitchCaught
                            && Runner.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == _kIdlingTagHash;
            if (loadSwing)
            {
                _swingLoaded = true;
                Runner.PlayAnim(Character.AnimType.LoadSwing, true, 0f, 0f);
            }
            if (!_swingLoaded
                && ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime > _nextIdleRandomAnimTime)
            {
                _nextIdleRandomAnimTime = GetNextRandomIdleAnimTime();
                Runner.SetRandomIdleAnimTrigger();
            }
            return base.Execute();
        }

        public override void Out()
        {
            Runner.EnableBat(false);
        }

        private float GetNextRandomIdleAnimTime()
        {
            // Example: at play time 10 the next idle animation is due between 15 and 19.
            return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + _kBaseDelayBetweenRandomIdleAnim + Random.Range(-_kRandomIdleAnimDelayVariation, _kRandomIdleAnimDelayVariation);
        }

        private void Move()
        {
            Vector3 newPosition = LimitPostionToBoxes(Runner.transform.position + Runner.BatterController.Displacement);
            Runner.transform.position = newPosition;
        }

        private Vector3 LimitPostionToBoxes(Vector3 expectedPosition)
        {
            BatterBoxes batterBoxes = ManagerSingleton<BallGameModel>.Instance.BatterBoxes;
            // A right-handed batter is clamped to the left box, anyone else to the right box.
            Vector3 end = Runner.BattingRighHanded ? batterBoxes.LeftBoxPosition : batterBoxes.RightBoxPosition;

            // The offset from the box position is split along the box's forward and right axes,
            // and each part is clamped on its own (forward by kExtents.y, right by kExtents.x).
            // Any part outside those two axes is dropped.
            Vector3 distFromCenter = expectedPosition - end;
            Vector3 newDistFromCenter_Long = Vector3.Project(distFromCenter, batterBoxes.Forward);
            Vector3 newDistFromCenter_Lat = Vector3.Project(distFromCenter, batterBoxes.Right);
            return end + Limit(newDistFromCenter_Long, batterBoxes.kExtents.y) + Limit(newDistFromCenter_Lat, batterBoxes.kExtents.x);
        }

        private static Vector3 Limit(Vector3 vector, float magnitude)
        {
            // Shorter vectors pass through unchanged; longer ones are scaled to the given length,
            // e.g. (3,0,4) with magnitude 2 becomes (1.2,0,1.6).
            return vector.sqrMagnitude < magnitude * magnitude ? vector : vector / vector.magnitude * magnitude;
        }
    }
}
