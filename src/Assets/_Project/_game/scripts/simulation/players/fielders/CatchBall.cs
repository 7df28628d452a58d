using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Catch the given baseball
    /// </summary>
    public class CatchBall : FielderAction
    {
        /// <summary>
        /// Initializes a new instance of CatchBall.
        /// </summary>
        /// <param name="fielder"></param>
        /// <param name="target">The target to run towards</param>
        public CatchBall(Fielder fielder, Vector2 target) : base(fielder)
        {
            // Starts from the catch already computed for the fielder.
            _catchInfo = Fielder.Catch;

            //already missed the catch, just play the idle catch animation
            Started = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _catchInfo.CatchStartTime;
            if (!Started)
            {
                UpdateRunTask(target);
            }
        }

        /// <summary>
        /// Gets the time where the fielder can be interrupt
        /// </summary>
        public override float InterruptableTime
        {
            get
            {
                float result = base.InterruptableTime;
                if (Started)
                {
                    // Once the catch has started, the fielder cannot be interrupted before the
                    // catch's own interruption time.
                    result = Mathf.Max(result, _catchInfo.CatchInterruptionTime);
                }
                return result;
            }
        }

        /// <summary>
        /// Runs to the basearea
        /// </summary>
        /// <param name="target"></param>
        private void UpdateRunTask(Vector2 target)
        {
            Vector2 toTarget = target - Fielder.GetXZPosition();
            float distance = ((Vector2)toTarget).magnitude;

            // Within 0.2 units the fielder counts as arrived: there is no run, and it turns to the
            // ball and stops.
            if (distance > 0.2f)
            {
                _task = new TaskSequence(
                    new RunTask(Fielder, target),
                    new DelegateTask(OnReachedTarget));
            }
            else
            {
                OnReachedTarget();

                _task = null;
                Fielder.MovingSpeed = 0f;
            }
        }

        /// <summary>
        /// Update the state
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteAI(float deltaTime)
        {
            if (!Started)
            {
                // Only a fielder not waiting for the next throw steers around the focused fielder.
                if (!Fielder.ReceiveNextThrow)
                {
                    float distanceToAvoid = Fielder.FielderConstants.BackupAvoidRadius;
                    // The two radii form a band that stops the choice from flickering; e.g. radius
                    // 3 with threshold 0.5 starts avoiding inside 2.5 and returns to the best
                    // catch only beyond 3.5.
                    float distanceToAvoidWithThreshold = distanceToAvoid + Fielder.FielderConstants.BackupAvoidRadiusThreshold;
                    float thresholdToStopAvoiding = distanceToAvoid - Fielder.FielderConstants.BackupAvoidRadiusThreshold;

                    //Avoid catch has been selected
                    if (_catchInfo.IsAvoidanceCatch)
                    {
                        // The unobstructed best catch is recomputed every frame, so the fielder
                        // can drop the avoidance as soon as the path clears.
                        CatchInfo bestPossibleCatch = CatchCalculator.ComputeCatch(Fielder, Baseball, false, Fielder.GetFieldingSpeed(true), 0f);
                        CatchInfo avoidingCatch = _catchInfo;

                        //Main fielder no longer in the way of the best catch; switch
                        if (!IsMainCatcherInTheWay(bestPossibleCatch.CatchTime, distanceToAvoidWithThreshold))
                        {
                            ChangeCatch(bestPossibleCatch);
                        }
                        //Catch occurs where the main fielder is going
                        else if (IsMainCatcherInTheWay(avoidingCatch.CatchTime, thresholdToStopAvoiding))
                        {
                            AvoidMainCatcher(avoidingCatch.CatchTime, distanceToAvoid);
                        }
                        //See if the current avoidance can be improved on
                        else
                        {
                            CatchInfo newAvoidanceCatch = GetAvoidanceCatch(bestPossibleCatch.CatchTime, distanceToAvoidWithThreshold);
                            // The 0.001 margin means only a clearly earlier catch replaces the
                            // current one, so float noise does not swap catches every frame.
                            if (newAvoidanceCatch != null && newAvoidanceCatch.CatchTime < avoidingCatch.CatchTime - 0.001f)
                            {
                                ChangeCatch(newAvoidanceCatch);
                            }
                        }
                    }
                    //See if standard catch has been way laid
                    else if (IsMainCatcherInTheWay(_catchInfo.CatchTime, thresholdToStopAvoiding))
                    {
                        AvoidMainCatcher(_catchInfo.CatchTime, distanceToAvoid);
                    }
                }

                // The run task is advanced before the start time is checked, so a catch that
                // starts this frame clears the task after its last step.
                if (_task != null)
                {
                    var status = _task.Execute(deltaTime);
                    if (status == Task.Status.Succeeded)
                    {
                        _task = null;
                    }
                }

                // Once the catch's start time is reached, the catch begins and the fielder stops
                // moving.
                if (ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _catchInfo.CatchStartTime)
                {
                    TriggerCatch();
                    Fielder.MovingSpeed = 0f;
                }
            }
        }

        /// <summary>
        /// Executes the action if the fielder is controlled by the user
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteUser(float deltaTime)
        {
            if (!Started)
            {
                UpdatePossibleCatchTime(deltaTime);

                //If there is a ball that could be caught and we are at the time the animation should be triggered, transition the 
                //player to a catch pending state. Ideally, we would do this earlier but if an unscripted event happened, we should 
                //attempt to recalculate again before transitioning. If the state did not change, the catch would continue on with 
                //the current parameters that should be able to be caught
                if (_catchInfo.CatchType != eCatchType.None && _catchInfo.CatchStartTime <= ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime)
                {
                    Fielder.CatchBallAtTime(Baseball.Trajectory, _catchInfo, false);
                    TriggerCatch();
                }
            }
        }

        /// <summary>
        /// Updates the possible catch time
        /// </summary>
        /// <param name="deltaTime"></param>
        private void UpdatePossibleCatchTime(float deltaTime)
        {
            //Higher accuracy is required since the user is going to trigger the catch animation
            float currentHorizontalSpeed = Fielder.MovingSpeed > 0.001f ? Fielder.MaxMovingSpeed : 0f;
            CatchCalculator.UpdateCatch(_catchInfo, Fielder, Baseball, true, currentHorizontalSpeed, 0f, Fielder.ErrorEndTime);
            if (_catchInfo.CatchType != eCatchType.None)
            {
                DebugTools.DrawCircle(Fielder.GetPosition().WithY(1), _catchInfo.CatchType.GetSubdivisionRadius(0), 20, _catchInfo.CatchType.GetColor());
                DebugTools.DrawDebugMarkerAtPosition(Baseball.Trajectory.GetPosition(_catchInfo.CatchTime), _catchInfo.CatchType.GetColor());

                // The fielder is set up on every frame that a catch is possible, so the later
                // trigger uses the latest parameters.
                Fielder.SetupCatch(Baseball.Trajectory, _catchInfo, false);
            }
        }

        /// <summary>
        /// Triggers the catch
        /// </summary>
        private void TriggerCatch()
        {
            _task = null;
            // With Started set, ExecuteAI and ExecuteUser do no further work for this action.
            Started = true;
        }
        
        /// <summary>
        /// Called when the target is reached
        /// </summary>
        void OnReachedTarget()
        {
            Fielder.SetIdleBlendValue(Fielder.GetIdleAnimBlendValue(Character.IdleType.ReadyToCatch));
            Fielder.FaceDirection_XZ(Baseball.GetPosition() - Fielder.GetPosition());
        }

        private CatchInfo _catchInfo;
        private GameFramework.Task _task;

        ///////////////////////////////////////////////////////////////////////////////////
        //AVOIDANCE ///////////////////////////////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////////////////////

        private bool IsMainCatcherInTheWay(float catchTime, float distance)
        {
            Vector2 pos = Baseball.Trajectory.GetPosition(catchTime).ToVector2XZ();

            Fielder leader = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FocusedFielder;
            // The focused fielder never avoids itself, and no focused fielder means nothing is in
            // the way; squared lengths spare the square root.
            if (leader != null && Fielder != leader)
            {
                return ((leader.GetXZPosition() - pos).sqrMagnitude <= distance * distance);
            }

            return false;
        }

        private void AvoidMainCatcher(float bestCatchTime, float distance)
        {
            CatchInfo possibleCatch = GetAvoidanceCatch(bestCatchTime, distance);

            //Avoidance catch is found.
            if (possibleCatch != null)
            {
                ChangeCatch(possibleCatch);
            }
            //Avoidance catch was not found
            else
            {
                // With no avoidance catch found, a ball ending outside sends the fielder to the
                // fence; otherwise it only steps aside from a moving focused fielder.
                if (Baseball.Trajectory.TerminateOutside)
                {
                    ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.SendFielderToFence(Fielder);
                }
                else
                {
                    Fielder focusedFielder = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FocusedFielder;
                    if (focusedFielder.MoveDirection != Vector3.zero)
                    {
                        Vector2 currentPosition = Fielder.GetXZPosition();
                        Vector2 focusedPosition = focusedFielder.GetXZPosition();
                        if ((currentPosition - focusedPosition).sqrMagnitude < distance * distance)
                        {
                            Vector2 fielderToOtherFielderDir = Fielder.GetXZPosition() - focusedPosition;

                            Vector2 focusedFielderDir = GameFramework.Vector3Ext.ToVector2XZ(focusedFielder.MoveDirection);
                            // This is perpendicular to the focused fielder's motion, flipped if
                            // needed so that it points to the side this fielder is already on.
                            Vector2 avoidingDir = focusedFielderDir.normalized.Right();
                            if (Mathf.Sign(Vector2Ext.Cross(focusedFielderDir, avoidingDir)) != Mathf.Sign(Vector2Ext.Cross(focusedFielderDir, fielderToOtherFielderDir)))
                            {
                                avoidingDir *= -1.0f;
                            }

                            Vector2 pos1;
                            Vector2 pos2;
                            // The target lies just outside the avoid radius, pushed out by 0.001.
                            uint bits = VectorTools.CircleLineSegmentIntersect(focusedPosition, distance + 0.001f, currentPosition, currentPosition + (avoidingDir * distance * 2), out pos1, out pos2);
                            _catchInfo.Reset();
                            // The catch is reset and flagged as an avoidance catch, so the next
                            // frame is judged in the avoidance branch.
                            _catchInfo.IsAvoidanceCatch = true;
                            UpdateRunTask(pos1);
                        }
                    }
                }
            }
        }

        private void ChangeCatch(CatchInfo newCatch)
        {
            _catchInfo = newCatch;
            // The action and the fielder are given the same catch, then the fielder runs to where
            // the ball will be at that catch time.
            Fielder.SetupCatch(Baseball.Trajectory, newCatch, true);

            Fielder.Catch = newCatch;

            UpdateRunTask(Baseball.Trajectory.GetPosition(newCatch.CatchTime).ToVector2XZ());
        }

        private CatchInfo GetAvoidanceCatch(float bestCatchTime, float distance)
        {
            Fielder focusedFielder = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FocusedFielder;

            float closestApproachTime;
            // A catch is only searched for when this solve succeeds, and the time it returns is
            // passed on to ComputeCatch.
            bool avoidCatchFound = Baseball.Trajectory.Solve(focusedFielder.GetXZPosition(), distance, bestCatchTime, out closestApproachTime);

            CatchInfo result = null;
            if (avoidCatchFound)
            {
                CatchInfo avoidanceCatch = CatchCalculator.ComputeCatch(Fielder, Baseball, false, Fielder.GetFieldingSpeed(true), 
                                                                        0f, closestApproachTime);
                // An infinite catch time means no catch, and null is returned.
                if (!float.IsPositiveInfinity(avoidanceCatch.CatchTime))
                {
                    result = avoidanceCatch;
                    result.IsAvoidanceCatch = true;
                }
            }

            return result;
        }

        private static Baseball Baseball { get { return ManagerSingleton<BallGameModel>.Instance.Baseball; } }
    }
}
