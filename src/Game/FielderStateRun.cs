/*
 * Moves a fielder along MoveDirection at MovingSpeed and keeps the running or ready animation in
 * line with whether he is moving. Execute first tries the ThrowBall, CatchBall and Tag
 * transitions. Otherwise it feeds the speed to the run blend; when moving it steps and turns the
 * fielder, and when stopped it faces the ball unless he holds it. In sets IsLookingAtBall and Out
 * clears it.
 */
using UnityEngine;

namespace Game
{
    public class FielderStateRun : FielderState
    {
        public FielderStateRun()
            : base()
        { }

        /// <summary>
        /// Compared with the tag hash of the current and next Mecanim states to see which animation
        /// is playing or blending in.
        /// </summary>
        static readonly int _kRunningTagHash = Mecanim.StringToHash("Running");
        static readonly int _kIdlingTagHash = Mecanim.StringToHash("Idling");

        //need to check with mecanim that we are on the correct state since the released version will be with a 3 frames blendtime 
        public override bool In()
        {
            base.In();

            _fielder.PlayAnim(Character.AnimType.Running, true, 0.0f, 0.0f);

            _fielder.IsLookingAtBall = true;

            return false;
        }

        public override bool Execute()
        {
            bool done = base.Execute();

            if (GetSM().ExecuteTransitions((int)(FielderStateMachine.eTransitions.ThrowBall
                            | FielderStateMachine.eTransitions.CatchBall
                            | FielderStateMachine.eTransitions.Tag)))
            {
                return true;
            }
           
            _fielder.SetRun(_fielder.MovingSpeed);
            if (_fielder.IsMoving)
            {
                // Replays only when neither the current nor the next state is tagged Running, so a
                // blend already heading into running isn't restarted every frame.
                if (_fielder.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash != _kRunningTagHash)
                {
                    if (_fielder.Mecanim.GetNextAnimatorStateInfo(0).tagHash != _kRunningTagHash)
                    {
                        _fielder.PlayAnim(Character.AnimType.Running, true, 0.0f, 0.0f);
                    }
                }

                // For example, speed 6 and DeltaTime 0.02 give a step of 0.12, which is also
                // passed as the largest distance MoveToward may cover.
                Vector3 offset = _fielder.MoveDirection * _fielder.MovingSpeed * GetSM().DeltaTime;
                _fielder.MoveToward(_fielder.GetPosition() + offset, offset.magnitude);

                _fielder.FaceDirection_XZ(_fielder.MoveDirection);
            }
            else
            {
                if (_fielder.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash != _kIdlingTagHash)
                {
                    if (_fielder.Mecanim.GetNextAnimatorStateInfo(0).tagHash != _kIdlingTagHash)
                    {
                        _fielder.PlayAnim(Character.AnimType.FielderReady, true, 0.0f, 0.0f);
                        // The ready stance is alert when the fielder holds the ball, relaxed
                        // otherwise.
                        _fielder.SetFielderReadyBlendValue(_fielder.HasBall ? Fielder.eReadyType.Alert : Fielder.eReadyType.Relaxed);
                    }
                }

                if (!_fielder.HasBall)
                {
                    _fielder.FaceDirection_XZ(BallGameModel.Instance.Baseball.GetPosition() - _fielder.GetPosition());
                }
            }

            return done;
        }

        public override void Out()
        {
            _fielder.IsLookingAtBall = false;
            base.Out();
        }
    }
}
