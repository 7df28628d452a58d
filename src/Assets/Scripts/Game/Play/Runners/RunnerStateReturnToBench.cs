/*
 * Walks the runner to its team's dugout position at walk speed. Movement happens only while the
 * layer 0 animator is in or entering a Running-tagged state and the runner is active in the
 * hierarchy. IsOnBench is set once the runner is within 0.001 units in the XZ plane.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunnerStateReturnToBench : RunnerState
    {
        private Vector3 _dugOutPosition;

        private static readonly int _kRunningTagHash = Mecanim.StringToHash("Running");

        public override bool In()
        {
            bool ret = base.In();
            _dugOutPosition = ManagerSingleton<BallGameModel>.Instance.Dugouts[Runner.TeamSide];
            Runner.PlayAnim(Runner.RunningAnimation, true, 0f, 0f);
            Runner.SetRun(Runner.WalkSpeed);
            return ret;
        }

        public override bool Execute()
        {
            // Base Execute runs first, and its result is returned on every path, even when a
            // transition fires.
            bool ret = base.Execute();
            if (GetSM().ExecuteTransitions())
            {
                return ret;
            }
            if (Runner.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == _kRunningTagHash
                || Runner.Mecanim.GetNextAnimatorStateInfo(0).tagHash == _kRunningTagHash)
            {
                UpdateDirection();
                if (Runner.gameObject.activeInHierarchy)
                {
                    // Height is ignored, so a dugout at a different y still counts as reached.
                    if (Vector2.Distance(_dugOutPosition.ToVector2XZ(), Runner.GetPosition().ToVector2XZ()) > 0.001f)
                    {
                        Runner.MoveToward(_dugOutPosition, Runner.WalkSpeed * GetSM().DeltaTime);
                    }
                    else
                    {
                        Runner.IsOnBench = true;
                    }
                }
            }
            return ret;
        }

        public override void Out()
        {
            base.Out();
            Runner.SetRunningAnimationSpeed(0f);
        }

        private void UpdateDirection()
        {
            Runner.FaceDirection_XZ(_dugOutPosition - Runner.GetPosition());
        }
    }
}
