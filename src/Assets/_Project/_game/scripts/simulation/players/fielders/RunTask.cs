/*
 * Drives a fielder across the XZ plane toward a fixed target by setting its MoveDirection and
 * MovingSpeed each tick, returning Succeeded once the target is reached or passed.
 */
using GameFramework;
using GameFramework.Math;
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Task to run to a specific direction
    /// </summary>
    public class RunTask : Task
    {
        public RunTask(Fielder fielder, Vector2 target)
        {
            _fielder = fielder;
            _target = target;
            // Kept so that DoExecute can detect overshoot by comparing it with the current
            // direction to the target.
            _intialDirection = target - fielder.GetXZPosition();
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            //We don't want to overshoot the target and run back to it creating a loop
            Vector2 newDir = _target - _fielder.GetXZPosition();
            // A negative dot product means the fielder has passed the target.
            if ((Vector2.Dot(_intialDirection, newDir) < 0))
            {
                _fielder.MovingSpeed = 0f;
                return Status.Succeeded;
            }

            Status result = Status.Running;
            Vector2 direction = _target - _fielder.GetXZPosition();
            float totalDistance = direction.magnitude;
            direction.Normalize();

            _fielder.MoveDirection = direction.ToVector3XZ();
            // Capping at distance / deltaTime stops the fielder at the target; for example, 0.1 m
            // left at a deltaTime of 0.02 gives 5 m/s.
            _fielder.MovingSpeed = Mathf.Min(_fielder.MaxMovingSpeed, totalDistance / deltaTime);
            if (_fielder.MovingSpeed.AreEqual(0f, 0.001f))
            {
                _fielder.MovingSpeed = 0f;
                result = Status.Succeeded;
            }
            return result;
        }

        private Vector2 _intialDirection;
        private Fielder _fielder;
        private Vector2 _target;
    }
}
