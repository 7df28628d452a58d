using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Throw the given baseball
    /// </summary>
    public class ThrowBall : FielderAction
    {
        /// <summary>
        /// Initializes a new instance of ThrowBall.
        /// </summary>
        /// <param name="fielder"></param>
        /// <param name="location">Location on the field to throw to</param>
        /// <param name="type">HOW to throw</param>
        public ThrowBall(Fielder fielder, eThrowLocation location, eThrowType type) : base(fielder)
        {
            Started = true;
            _location = location;
            _type = type;
            // The end time is copied at construction, so later changes to Fielder.ThrowEndTime do
            // not affect this throw.
            _throwEndTime = Fielder.ThrowEndTime;
        }

        public override float InterruptableTime
        {
            get
            {
                // The action stays uninterruptible until the throw ends, even when the base time
                // is earlier.
                return Mathf.Max(base.InterruptableTime, _throwEndTime);
            }
        }

        /// <summary>
        /// Update the state
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteAI(float deltaTime)
        {

        }

        /// <summary>
        /// Executes the action if the fielder is controlled by the user
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteUser(float deltaTime)
        {
            // Speed is zeroed after the base call so it overrides any speed set there.
            base.ExecuteUser(deltaTime);

            //Stop the player so animation is clearer
            Fielder.MovingSpeed = 0f;
        }

        public override string ToString()
        {
            return base.ToString() + " Location = " + _location + " ThrowType = " + _type;
        }

        private float _throwEndTime;
        private eThrowLocation _location;
        private eThrowType _type;
    }
}
