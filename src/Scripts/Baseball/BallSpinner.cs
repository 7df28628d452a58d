/*
 * Turns the baseball's mesh every frame so that its spin follows the ball's motion. Execute
 * handles a tracked trajectory: it caches the velocity, consumes fence events in order, resets the
 * axis after bounces, picks or keeps an axis and rotates the mesh about it. ExecutePitch spins the
 * ball during a pitch instead. Reset must run before either, so that the axis, the fence index and
 * the collision time start fresh. The Baseball property reads the model singleton on every access.
 */
using GameFramework;

namespace Game
{
    using UnityEngine;
    using System.ComponentModel;

    public class BallSpinner
    {
        /// <summary>
        /// Null means no axis has been chosen yet, and UpdateSpinAxis and ExecutePitch then fill
        /// it. The DefaultValue attributes here are metadata only, and Reset sets the real starting
        /// values.
        /// </summary>
        [DefaultValue(null)]
        private Vector3? SpinAxis {get; set;}

        /// <summary>
        /// Index of the last fence event consumed. After Reset, FenceCheck starts by asking for
        /// index 0.
        /// </summary>
        [DefaultValue(-1)]
        private int LastFenceEventChecked {get; set;}

        [DefaultValue(float.NegativeInfinity)]
        private float LastCollisionTime {get; set;}

        /// <summary>
        /// Cached by Execute so that the check methods and OnFenceCollision all use the same
        /// velocity within a frame.
        /// </summary>
        private Vector3 Velocity {get; set;}

        private Baseball Baseball
        {
            get
            {
                return ManagerSingleton<BallGameModel>.Instance.Baseball;
            }
        }

        public void Reset()
        {
            //Reset the orientation of the mesh
            Baseball.Mesh.transform.rotation = Random.rotation;
            this.SpinAxis = null;
            this.LastFenceEventChecked = -1;
            this.LastCollisionTime = float.NegativeInfinity;
        }

        public void Execute(float time)
        {
            if (Baseball.Trajectory.HasStopped(time))
            {
                return;
            }

            Velocity = Baseball.Trajectory.GetTangentialVelocity(time);

            // Fence comes first because a collision sets LastCollisionTime, and that stops
            // BounceCheck from overwriting the fence axis within the same sub-trajectory.
            FenceCheck(time);
            BounceCheck(time);

            UpdateSpinAxis(time);

            // Rolling turns the mesh in proportion to the distance covered. Speed 10, deltaTime
            // 0.02 and circumference 0.25 give 0.8, which RotateAround reads as degrees. In flight
            // the rate is fixed.
            float rotateAmount = Baseball.Trajectory.IsRolling(time) ?
                Velocity.magnitude * Time.deltaTime / Baseball.Constants.Circumference :
                Baseball.Constants.NormalSpinFactor * Time.deltaTime;

            Baseball.Mesh.transform.RotateAround(Baseball.Mesh.transform.position,
                                                 this.SpinAxis.Value,
                                                 rotateAmount);
        }

        private void UpdateSpinAxis(float time)
        {
            // While rolling, the axis is recomputed every frame. Otherwise an axis that already
            // exists is kept.
            if (Baseball.Trajectory.IsRolling(time))
            {
                this.SpinAxis = Velocity.ToVector2XZ().Right().ToVector3XZ();
            }

            if(!SpinAxis.HasValue)
            {
                this.SpinAxis = Velocity.ToVector2XZ().Left().ToVector3XZ();
            }

            Debug.DrawLine(Baseball.Mesh.transform.position - this.SpinAxis.Value,
                           Baseball.Mesh.transform.position + this.SpinAxis.Value,
                           Color.black);
        }

        private void OnFenceCollision(FenceEvent fenceEvent)
        {
            Vector3 spinAxis = Vector3.Cross(fenceEvent.Normal, Velocity);

            this.SpinAxis = spinAxis;

            this.LastCollisionTime = fenceEvent.Time;
        }

        private void FenceCheck(float time)
        {
            // At most one event is consumed per call, and only once the clock has reached its
            // time. Events without Collide still advance the index.
            FenceEvent fenceEvent = Baseball.Trajectory.GetFenceEvent(this.LastFenceEventChecked + 1);

            if(fenceEvent != null && time >= fenceEvent.Time)
            {
                if(fenceEvent.Collide)
                {
                    OnFenceCollision(fenceEvent);
                }

                this.LastFenceEventChecked++;
            }
        }

        private void BounceCheck(float time)
        {
            if (!Baseball.Trajectory.IsBallistic(time))
            {
                return;
            }

            BaseballSubTrajectory currentTrajectory = Baseball.Trajectory.GetSubTrajectory(time);

            // A ballistic segment that starts after the first bounce, with no fence hit since it
            // began, gets the rolling-style Right() axis again.
            if (this.LastCollisionTime < currentTrajectory.StartTime && Baseball.Trajectory.FirstBounceTime <= currentTrajectory.StartTime)
            {
                this.SpinAxis = Velocity.ToVector2XZ().Right().ToVector3XZ();
            }
        }

        public void ExecutePitch()
        {
            float normalizedRotation = Baseball.PitchData.Type == PitchSpeedType.Slow ?
                Baseball.Constants.SlowSpinFactor * Time.deltaTime :
                Baseball.Constants.NormalSpinFactor * Time.deltaTime;

            // The first pitch frame takes its axis from the batter boxes' forward direction, and
            // later frames reuse that axis until Reset.
            if (!this.SpinAxis.HasValue)
            {
                this.SpinAxis = ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward.ToVector2XZ().Right().ToVector3XZ();
            }

            Debug.DrawLine(Baseball.Mesh.transform.position - this.SpinAxis.Value,
                           Baseball.Mesh.transform.position + this.SpinAxis.Value,
                           Color.black);

            Baseball.Mesh.transform.RotateAround(Baseball.Mesh.transform.position,
                                                 this.SpinAxis.Value,
                                                 normalizedRotation);
        }
    }
}
