/*
 * Holds one computed tag: when and where it happens, its type, target runner and height, and from
 * these when the tag animation must start. The parameterless constructor builds an empty record
 * with infinite time and type None.
 */
using UnityEngine;

namespace Game
{
    public class TagInfo
    {
        public TagInfo()
        {
            Reset();
        }

        public TagInfo(float time, eTagType type, Runner target, Vector2 tagPosition, Vector2 fielderPosition)
        {
            Time = time;
            Type = type;
            Target = target;
            TagPosition = tagPosition;
            FielderPosition = fielderPosition;

            // Height follows the runner's slide at construction: sliding runners are tagged low,
            // others medium; target must be non-null here.
            Height = target.IsSliding ? eTagHeight.Low : eTagHeight.Medium;
        }

        public float Time
        {
            get;
            private set;
        }

        public eTagHeight Height
        {
            get;
            private set;
        }

        public eTagType Type
        {
            get;
            private set;
        }

        public Runner Target
        {
            get;
            private set;
        }

        public Vector2 TagPosition
        {
            get;
            private set;
        }

        public Vector2 FielderPosition
        {
            get;
            private set;
        }

        // When does the animation of the tag start?
        public float StartTime
        {
            get
            {
                // For example, a tag at time 5.0 with a 0.8 s pre-tag animation starts at 4.2; an
                // empty record never starts.
                if(Type != eTagType.None)
                {
					return Time - Fielder.GetPreTagAnimationTime(false, Type, Height);
                }
                else
                {
                    return float.PositiveInfinity;
                }
            }
        }

        void Reset()
        {
            Time = float.PositiveInfinity;
            Height = eTagHeight.None;
            Type = eTagType.None;
            Target = null;
            TagPosition = Vector2.zero;
            FielderPosition = Vector2.zero;
        }

        public void ForceFullAnimation(float startTime)
        {
            // Sets Time so StartTime lands 0.001 before startTime: with startTime 3.0 and 0.8 s of
            // pre-tag animation, Time becomes 3.799.
            Time = startTime + Fielder.GetPreTagAnimationTime(false, Type, Height) - 0.001f; // Minus a small delta, since we don't want to measure to the exact moment when the tag happens
        }
    }
}
