/*
 * Decides the foul trigger for a batted ball. The first and third base lines are treated as rays
 * through the origin along the ground X and Z axes, each shifted sideways by the ball radius.
 * GetFoulTrigger crosses the ball's starting horizontal path with both lines and picks one
 * crossing. It then combines the aim quadrant, the side of the first bounce, and the crossing's
 * distance against home base and the foul pole to choose a trigger. FindFoulPoles must run first,
 * because the pole distances are static fields that stay zero until its Fence-layer raycasts fill
 * them.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class FoulDetector
    {
        public FoulDetector()
        {
        }

        #region Static

        /// <summary>
        /// Indexed by the eBaseLine value, so the enum order must match. Vector2.up becomes world Z
        /// once mapped back through ToVector3XZ.
        /// </summary>
        private static readonly Vector2[] kBaseLineDirections = new[]
        {
            Vector2.right,
            Vector2.up
        };

        /// <summary>
        /// Raycast range used to find the poles; a pole farther than this is not found.
        /// </summary>
        const float kMaxFoulPoleDistanceCheck = 150.0f;

        static bool _foulPolesFound;
        static float _firstBaseFoulPoleDistance;
        static float _thirdBaseFoulPoleDistance;

        public static Vector2 GetBaseLine(eBaseLine baseLine)
        {
            return kBaseLineDirections[(int)baseLine];
        }

        /// <summary>
        /// Shifts the line perpendicular to itself by the ball radius, using Right for first base
        /// and Left for third. Any other value gets no offset.
        /// </summary>
        public static Vector2 GetBaseLineOffset(eBaseLine baseLine, float baseballRadius)
        {
            Vector2 baseLineDirection = GetBaseLine(baseLine);
            switch (baseLine)
            {
                case eBaseLine.FirstBase: return baseLineDirection.Right() * baseballRadius;
                case eBaseLine.ThirdBase: return baseLineDirection.Left() * baseballRadius; default: return Vector2.zero;
            }
        }


        public static eFoulTrigger GetFoulTrigger(BaseballTrajectory hitTrajectory, float baseballRadius)
        {
            // Only the start position and starting horizontal velocity are used, so the ball's
            // path is treated as a straight ray on the ground.
            Vector2 baseballPosition = hitTrajectory.GetPosition(hitTrajectory.StartTime).ToVector2XZ();
            Vector2 baseballVelocity = hitTrajectory.StartHorizontalVelocity;
            Vector2 firstBaseIntersection;
            Vector2 thirdBaseIntersection;
            float firstLineIntersectionTime;
            float thirdLineIntersectionTime;
            float raysIntersectionTime;
            bool firstLineIntersects = VectorTools.RaysIntersect(baseballPosition, baseballVelocity,
                GetBaseLineOffset(eBaseLine.FirstBase, baseballRadius), GetBaseLine(eBaseLine.FirstBase),
                out firstBaseIntersection, out firstLineIntersectionTime, out raysIntersectionTime);
            bool thirdLineIntersects = VectorTools.RaysIntersect(baseballPosition, baseballVelocity,
                GetBaseLineOffset(eBaseLine.ThirdBase, baseballRadius), GetBaseLine(eBaseLine.ThirdBase),
                out thirdBaseIntersection, out thirdLineIntersectionTime, out raysIntersectionTime);
            bool raysIntersect = firstLineIntersects || thirdLineIntersects;
            // True only when both horizontal components are non-negative, the quadrant between the
            // two line directions; a path exactly along a line counts.
            bool rightSideAim = baseballVelocity.x >= 0 && baseballVelocity.y >= 0;
            eFoulTrigger foulTrigger;
            if (raysIntersect)
            {
                Vector2 baselineIntersection;
                float maxFoulPoleDistance;
                // When both lines are crossed, DetermineConsideredBaseline keeps the one with the
                // larger intersection time.
                eBaseLine consideredBaseLine = DetermineConsideredBaseline(firstLineIntersects, thirdLineIntersects,
                    firstLineIntersectionTime, thirdLineIntersectionTime);
                if (consideredBaseLine == eBaseLine.FirstBase)
                {
                    baselineIntersection = firstBaseIntersection;
                    maxFoulPoleDistance = _firstBaseFoulPoleDistance;
                }
                else
                {
                    baselineIntersection = thirdBaseIntersection;
                    maxFoulPoleDistance = _thirdBaseFoulPoleDistance;
                }
                Vector3 firstBouncePosition = hitTrajectory.GetPosition(hitTrajectory.FirstBounceTime);
                // The cross product's sign gives the side of the chosen line where the first
                // bounce lands. The comparison is flipped for third base so firstBounceSide1 means
                // the same side, toward the quadrant between the lines, for either line.
                float firstBounceSide = Vector2Ext.Cross(firstBouncePosition.ToVector2XZ(), kBaseLineDirections[(int)consideredBaseLine]);
                bool firstBounceSide1 = consideredBaseLine == eBaseLine.FirstBase ? firstBounceSide <= 0 : firstBounceSide >= 0;
                float sqrIntersectionDistance = baselineIntersection.sqrMagnitude;
                // Both checks compare squared distances from the origin. A crossing counts as fair
                // within Bases[0]'s ground distance and as near the pole within the stored pole
                // distance; a pole distance of 100 gives a limit of 10000. If FindFoulPoles has
                // not run, the limit is 0.
                float sqrHomeBaseDistance = ManagerSingleton<BallGameModel>.Instance.Bases[0].GetXZPosition().sqrMagnitude;
                bool intersectionIsFair = sqrIntersectionDistance <= sqrHomeBaseDistance;
                bool intersectionIsAtNearestBase = sqrIntersectionDistance <= maxFoulPoleDistance * maxFoulPoleDistance;
                // For an aim inside the quadrant, a bounce on the inner side is foul only beyond
                // the pole distance. A bounce on the outer side is foul only beyond the Bases[0]
                // distance.
                if (rightSideAim)
                {
                    if (firstBounceSide1)
                    {
                        if (intersectionIsAtNearestBase) foulTrigger = eFoulTrigger.None;
                        else foulTrigger = eFoulTrigger.TouchGroundFenceOrOutOfPlay;
                    }
                    else
                    {
                        if (intersectionIsFair)
                        {
                            foulTrigger = eFoulTrigger.None;
                        }
                        else
                        {
                            foulTrigger = eFoulTrigger.TouchGroundFenceOrOutOfPlay;
                        }
                    }
                }
                else if (firstBounceSide1)
                {
                    if (intersectionIsFair)
                    {
                        foulTrigger = consideredBaseLine == eBaseLine.FirstBase ? eFoulTrigger.CrossFirstBaseLine : eFoulTrigger.CrossThirdBaseLine;
                    }
                    else
                    {
                        foulTrigger = eFoulTrigger.None;
                    }
                }
                else if (intersectionIsAtNearestBase)
                {
                    foulTrigger = eFoulTrigger.TouchGroundFenceOrOutOfPlay;
                }
                else
                {
                    foulTrigger = eFoulTrigger.None;
                }
            }
            else if (rightSideAim)
            {
                foulTrigger = eFoulTrigger.None;
            }
            else
            {
                foulTrigger = eFoulTrigger.TouchGroundFenceOrOutOfPlay;
            }
            return foulTrigger;
        }


        public static bool TestBaseLineIntersection(eBaseLine baseLine, Vector2 ballStartPosition, Vector2 ballEndPosition, float baseballRadius)
        {
            Vector2 intersection;
            float sectionIntersectionTime;
            float raysIntersectionTime;
            // The velocity spans the whole segment, so the time limit of 1 below ends the test at
            // ballEndPosition.
            Vector2 ballVelocity = ballEndPosition - ballStartPosition;
            if (VectorTools.RaysIntersect(GetBaseLineOffset(baseLine, baseballRadius), GetBaseLine(baseLine), ballStartPosition, ballVelocity, out intersection,
                out sectionIntersectionTime, out raysIntersectionTime))
            {
                return raysIntersectionTime <= 1.0f;
            }
            return false;
        }


        /// <summary>
        /// Call this once the fence colliders are in the scene and before any foul checks; it can
        /// be called again to refresh the distances.
        /// </summary>
        public static void FindFoulPoles()
        {
            _firstBaseFoulPoleDistance = FindFoulPoleDistance(eBaseLine.FirstBase);
            _thirdBaseFoulPoleDistance = FindFoulPoleDistance(eBaseLine.ThirdBase);
            _foulPolesFound = true;
        }


        /// <summary>
        /// Casts from just above the origin along the line's world direction, only against the
        /// Fence layer and only up to the range limit.
        /// </summary>
        static float FindFoulPoleDistance(eBaseLine baseLine)
        {
            RaycastHit hitInfo;
            Physics.Raycast(
                new Ray(Vector3.zero.WithY(0.1f), kBaseLineDirections[(int)baseLine].ToVector3XZ()),
                out hitInfo, kMaxFoulPoleDistanceCheck, 1 << LayerMask.NameToLayer("Fence")
            );
            // If the ray hits nothing, hitInfo keeps its default and the distance is zero, so no
            // crossing away from the origin counts as near that pole.
            return hitInfo.point.magnitude;
        }


        /// <summary>
        /// Ties in time go to first base. A single crossing is used as it is. With neither flag set
        /// it returns ThirdBase, but GetFoulTrigger only calls it after a crossing.
        /// </summary>
        static eBaseLine DetermineConsideredBaseline(bool ballIntersectsFirstBaseLine, bool ballIntersectsThirdBaseLine,
            float firstBaseLineIntersectionTime, float thirdBaseLineIntersectionTime)
        {
            eBaseLine consideredBaseLine;
            if (ballIntersectsFirstBaseLine && ballIntersectsThirdBaseLine)
            {
                consideredBaseLine = firstBaseLineIntersectionTime >= thirdBaseLineIntersectionTime ? eBaseLine.FirstBase : eBaseLine.ThirdBase;
            }
            else if (ballIntersectsFirstBaseLine)
            {
                consideredBaseLine = eBaseLine.FirstBase;
            }
            else
            {
                consideredBaseLine = eBaseLine.ThirdBase;
            }
            return consideredBaseLine;
        }
        #endregion
    }
}
