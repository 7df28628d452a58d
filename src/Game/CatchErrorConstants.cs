/*
 * Stores, for each batted-ball category, the percent chance that a failed catch counts as a drop,
 * and derives the complementary miss chance from it. Callers pass a hit type to
 * GetDroppedProbability or GetMissedProbability. The four values are set only through the
 * serialized asset.
 */
using UnityEngine;

namespace Game
{
    public class CatchErrorConstants : ScriptableObject
    {
        #region Exposed variables

        [SerializeField] private float _groundBallDroppedProb = 50;
        [SerializeField] private float _lineDriveDroppedProb = 50;
        [SerializeField] private float _flyBallDroppedProb = 75;
        [SerializeField] private float _popUpDroppedProb = 90;

        #endregion Exposed variables

        #region Accessors

        public float GroundBallDroppedProb
        {
            get { return _groundBallDroppedProb; }
        }

        public float LineDriveDroppedProb
        {
            get { return _lineDriveDroppedProb; }
        }

        public float FlyBallDroppedProb
        {
            get { return _flyBallDroppedProb; }
        }

        public float PopUpDroppedProb
        {
            get { return _popUpDroppedProb; }
        }

        #endregion Accessors

        #region Functions

        //this is the function that should be called when determining if miss or drop
        public float GetDroppedProbability(eHitType type)
        {
            // The checks run in a fixed order, so a type that matches several predicates takes the
            // first one. A type that matches none yields 0, which makes the miss chance 100.
            float droppedProbability = 0;
            if (type.IsGroundBall())
            {
                droppedProbability = GroundBallDroppedProb;
            }
            else if (type.IsLineDrive())
            {
                droppedProbability = LineDriveDroppedProb;
            }
            else if (type.IsFlyBall())
            {
                droppedProbability = FlyBallDroppedProb;
            }
            else if (type.IsPopUp())
            {
                droppedProbability = PopUpDroppedProb;
            }

            return droppedProbability;
        }

        public float GetMissedProbability(eHitType type)
        {
            // Treats the values as percentages out of 100: a fly ball with the default 75 gives a
            // miss chance of 25.
            return 100f - GetDroppedProbability(type);
        }

        #endregion Functions
    }
}
