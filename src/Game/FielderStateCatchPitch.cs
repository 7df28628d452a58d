/*
 * Keeps the catcher in his idle crouch facing the pitcher and, once a pitch is in flight, decides
 * each frame whether it has reached the glove. In plays the idle animation and zeroes the side
 * blend. Execute first tries the Run, CatchBall and ThrowBall transitions, then takes the
 * ground-plane offset from catcher to ball, eases the left/right catch blend toward it, and sends
 * pitch-caught, ball-caught and catch-ended together once the ball is close enough or already
 * behind him.
 */
using UnityEngine;

namespace Game
{
    public class FielderStateCatchPitch : FielderState
    {
        /// <summary>
        /// Different states of the ball.
        /// </summary>
        private enum CatchPitchState
        {
            Pitched,
            Caught,
            Done
        }

        /// <summary>
        /// Largest change of the side blend per second of Time.deltaTime; at 1.0 a full swing from
        /// 0 to 1 takes one second.
        /// </summary>
        private const float _kCatchSideAdjustmentSpeed = 1.0f;
        [SerializeField] private float kCatcherHandDistance = 0.2f;  // closest distance the catcher can come to touching the ball with his left/right side blends

        private float _currentCatchSideBlendRatio;

        public FielderStateCatchPitch() : base() { }

        public override bool In()
        {
            base.In();

            _fielder.SetRunningAnimationSpeed(0.0f);

            _fielder.PlayAnim(Character.AnimType.CatcherIdle, true, 0.0f, 0.0f);

            _fielder.FaceDirection_XZ(BallGameModel.Instance.GetFielder(eDefensePosition.ke_Pitcher).GetPosition() - _fielder.GetPosition());

            _currentCatchSideBlendRatio = 0.0f;
            _fielder.SetCatchSide(_currentCatchSideBlendRatio);

            return true;
        }

        public override bool Execute()
        {
            bool done = base.Execute();

            if (GetSM().ExecuteTransitions((int)(FielderStateMachine.eTransitions.Run |
                                                 FielderStateMachine.eTransitions.CatchBall |
                                                 FielderStateMachine.eTransitions.ThrowBall)))
            {
                return true;
            }

            if (BallGameModel.Instance.WasBallPitched && !_fielder.HasBall)
            {
                // Check if the ball pitched is Within the range to catch
                var catcherToBall = Baseball.transform.position - _fielder.transform.position;
                // With height removed, both the reach test and the side blend depend only on
                // ground position, so a high or low pitch is judged by where it crosses the plate.
                catcherToBall.y = 0;

                UpdateCatchSideBlendRatio(catcherToBall);

                // A negative dot with forward means the ball is already behind the catcher, so a
                // pitch that skips past the hand radius between two frames still counts as caught.
                if (catcherToBall.sqrMagnitude <= kCatcherHandDistance * kCatcherHandDistance ||
                    Vector3.Dot(catcherToBall, _fielder.transform.forward) < 0)
                {

                    BallGameModel.Instance.DispatchPitchCaught(_fielder, SimulationManager.Instance.CurrentPlayTime);
                    BallGameModel.Instance.DispatchBallCaught(_fielder, SimulationManager.Instance.CurrentPlayTime);
                    BallGameModel.Instance.DispatchCatchEnded(_fielder);
                }
            }

            return done;
        }

        public override void Out()
        {
            _fielder.ClearAnim(Character.AnimType.CatcherIdle);
        }

        #region Functionality Members
        /// <summary>
        /// Moves the ratio toward the ball's lateral offset by at most deltaTime per frame and
        /// clamps it at the offset; for example ratio 0.10, offset 0.15, deltaTime 0.02 gives 0.12,
        /// then 0.14, then the clamp holds it at 0.15.
        /// </summary>
        private void UpdateCatchSideBlendRatio(Vector3 catcherToBall)
        {
            //////////////////////Get blend value for catcher catching side animation/////////////////////////
            var dotProduct = Vector3.Dot(catcherToBall, _fielder.transform.right);
            if (dotProduct >= 0)
            {
                _currentCatchSideBlendRatio += Time.deltaTime * _kCatchSideAdjustmentSpeed;
                _currentCatchSideBlendRatio = Mathf.Min(_currentCatchSideBlendRatio, dotProduct);
            }
            else
            {
                _currentCatchSideBlendRatio -= Time.deltaTime * _kCatchSideAdjustmentSpeed;
                _currentCatchSideBlendRatio = Mathf.Max(_currentCatchSideBlendRatio, dotProduct);
            }

            _fielder.SetCatchSide(_currentCatchSideBlendRatio);
        }
        #endregion
    }
}
