using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The fielder pitch the ball
    /// </summary>
    public class Pitch : FielderAction
    {
        /// <summary>
        /// Initializes a new instance of Pitch.
        /// </summary>
        /// <param name="fielder"></param>
        /// <param name="pitcherReadyTime">The amount of time for the ball to be thrown</param>
        /// <param name="rubberRatio">Percentage of pitch rubber pitcher's stance takes up</param>
        public Pitch(Fielder fielder, float pitcherReadyTime, float rubberRatio) : base(fielder)
        {
            Started = true;
            // The ready time is stored as the reaction time, the delay before the ball is thrown.
            ReactionTime = pitcherReadyTime;
            // This is a ratio of the rubber width, stored unchanged and not read by this class.
            RubberRatio = rubberRatio;
        }

        /// <summary>
        /// The percentage of the pitching rubber the pitcher starts on.
        /// </summary>
        public float RubberRatio
        {
            get;private set;
        }

        /// <summary>
        /// Update the state
        /// </summary>
        /// <param name="deltaTime"></param>
        public override void ExecuteAI(float deltaTime)
        {
        }
    }
}
