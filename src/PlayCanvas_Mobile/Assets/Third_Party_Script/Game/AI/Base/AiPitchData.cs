/*
 * Builds an AI pitch on top of an existing PitchData by choosing a random landing point beside the
 * strike zone and a random sideways pitcher offset on the rubber. The constructor computes the
 * target first because the offset calculation reads it. Both steps read shared tuning values from
 * the BallGameModel and PitchCalculator singletons, so those must exist before an instance is
 * created. Points are worked in the X/Z ground plane only.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	[System.Serializable]
	public class AiPitchData : PitchData
	{
		/// <summary>
		/// The incoming pitch goes to the base constructor, then the two AI-specific values are
		/// filled in.
		/// </summary>
		public AiPitchData(PitchData pitch, eAiPitchType pitchType, bool inStrikeZone, eHandedness pitcherHandedness) : base(pitch)
		{
			// Compute the pitch target coordinates
			PitchTarget = ComputePitchTarget(pitchType, inStrikeZone, pitcherHandedness);
			// This must follow the target computation because the best rubber position is derived
			// from PitchTarget.
			PitcherTargetOffset = ComputePitcherOffset(PitchTarget, pitchType.GetCurveType(), pitcherHandedness);
		}

		/// <summary>
		/// Ground-plane (X/Z) point the AI aims at, lying on the line through the strike zone's
		/// front face.
		/// </summary>
		public Vector2 PitchTarget
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Signed sideways shift of the pitcher, bounded by ±PitcherMaxMoveDistance.
		/// </summary>
		public float PitcherTargetOffset
		{
			get;
			private set;
		}
		
		#region METHODS

		private Vector2 ComputePitchTarget(eAiPitchType pitchType, bool inStrikeZone, eHandedness pitcherHandedness)
		{
			eCurveType curveType = pitchType.GetCurveType();

			float batterViewRadius = ManagerSingleton<BallGameModel>.Instance.Baseball.BattingViewRadius;

			BoxCollider strikeZoneCollider = ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider;
			// We don't compute the Y coordinate
			Vector2 strikeZoneOrigin = strikeZoneCollider.transform.position.ToVector2XZ() + (strikeZoneCollider.transform.forward.ToVector2XZ() * strikeZoneCollider.size.z * 0.5f);
			Vector2 strikeZoneDirection = strikeZoneCollider.transform.right.ToVector2XZ();
			float strikeZoneHalfSizeX = strikeZoneCollider.size.x * 0.5f;

			float minDistToOrigin;
			float maxDistToOrigin;
			int sideMultiplier;
			// A coin flip picks the side whenever the pitch may land on either side of the zone.
			bool randomizeSide = Random.value <= 0.5f;
			if(inStrikeZone)
			{
				// In the zone, the distance ranges from the middle dead zone out to the zone edge
				// widened by the ball radius. For example, a dead zone of 0.05, a half width of
				// 0.25 and a radius of 0.04 give a range of 0.05 to 0.29.
				minDistToOrigin = ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants.StrikeZoneMiddleDeadZoneSize;
				maxDistToOrigin = strikeZoneHalfSizeX + batterViewRadius;
				sideMultiplier = randomizeSide ? 1 : -1;
			}
			else
			{
				// Outside the zone, the range starts where the in-zone range ends and extends by
				// the curve's maximum outside distance.
				minDistToOrigin = strikeZoneHalfSizeX + batterViewRadius;
				maxDistToOrigin = minDistToOrigin + curveType.GetMaxOutsideStrikeZoneTargetDistance();

				// Breaking pitches land on a side tied to the pitcher's hand: glove-side curves go
				// positive along the zone's right axis for right-handers, and throwing-side curves
				// go the opposite way.
				switch(curveType)
				{
					case eCurveType.None:
						sideMultiplier = randomizeSide ? 1 : -1;
						break;
					case eCurveType.GloveSideLight:
					case eCurveType.GloveSideHeavy:
						sideMultiplier = pitcherHandedness == eHandedness.Right ? 1 : -1;
						break;
					case eCurveType.ThrowingSide:
						sideMultiplier = pitcherHandedness == eHandedness.Right ? -1 : 1;
						break;
					default:
						// A zero multiplier places the target exactly on the zone origin, whatever
						// distance is rolled.
						sideMultiplier = 0;
						break;
				}
			}

			float distToOrigin = Random.Range(minDistToOrigin, maxDistToOrigin);
			return strikeZoneOrigin + (strikeZoneDirection * sideMultiplier * distToOrigin);
		}

		private float ComputePitcherOffset(Vector2 target, eCurveType curveType, eHandedness pitcherHandedness)
		{
			float rubberRatio = BallController.GetBestRubberRatioForTarget(target);
			float curveDistance = curveType.GetMinCurveDistance();
			float ratioWidthDistance = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitcherAutoAimWidthInches * ConversionUtils.kInchToMeter;
			float pitcherMaxTotalMoveDistance = ManagerSingleton<BallGameModel>.Instance.FielderConstants.PitcherMaxMoveDistance * 2.0f;
			// Scales the curve's minimum break, relative to the auto-aim width, onto the full
			// two-sided move range. For example, a break of 0.1 m over a 0.5 m width with a max
			// move of 0.3 gives 0.2 × 0.6 = 0.12.
			float rubberRatioMaxOffset = (curveDistance / ratioWidthDistance) * pitcherMaxTotalMoveDistance;
			float randomRatioMin;
			float randomRatioMax;
			// A straight pitch keeps the best ratio. Curves roll a ratio between the rubber end
			// and the best ratio shifted away from the break, so the ball curves back toward the
			// target.
			switch(curveType)
			{
				case eCurveType.None:
					randomRatioMin = randomRatioMax = rubberRatio;
					break;
				case eCurveType.GloveSideLight:
				case eCurveType.GloveSideHeavy:
					if(pitcherHandedness == eHandedness.Right)
					{
						randomRatioMin = -1.0f;
						// The clamp keeps the range valid. If best minus offset drops below -1,
						// the range collapses to exactly -1.
						randomRatioMax = Mathf.Max(-1.0f, rubberRatio - rubberRatioMaxOffset);
					}
					else
					{
						randomRatioMin = Mathf.Min(1.0f, rubberRatio + rubberRatioMaxOffset);
						randomRatioMax = 1.0f;
					}
					break;
				case eCurveType.ThrowingSide:
					if(pitcherHandedness == eHandedness.Right)
					{
						randomRatioMin = Mathf.Min(1.0f, rubberRatio + rubberRatioMaxOffset);
						randomRatioMax = 1.0f;
					}
					else
					{
						randomRatioMin = -1.0f;
						randomRatioMax = Mathf.Max(-1.0f, rubberRatio - rubberRatioMaxOffset);
					}
					break;
				default:
					randomRatioMin = Mathf.Min(1.0f, rubberRatio + rubberRatioMaxOffset);
					randomRatioMax = 1.0f;
					break;
			}

			float randomRatio = Random.Range(randomRatioMin, randomRatioMax);
			// A ratio in [-1, 1] maps linearly onto ±PitcherMaxMoveDistance.
			return randomRatio * ManagerSingleton<BallGameModel>.Instance.FielderConstants.PitcherMaxMoveDistance;
		}

		#endregion
	}
}
