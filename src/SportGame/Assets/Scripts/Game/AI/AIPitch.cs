/*
 * Classifies AI pitch types into a curve category and a speed tier, and turns a curve category
 * into distance limits read from the AI pitcher constants on the ball game model singleton.
 * Callers first derive a curve type with GetCurveType, then pass it to the two distance methods.
 * Both distance methods read the singleton on every call, so it must exist before they run.
 */
using UnityEngine;

namespace Game
{
	public static class AiPitchTypeExt
	{
		public static eCurveType GetCurveType(this eAiPitchType pitchType)
		{
			switch(pitchType)
			{
			case eAiPitchType.FourSeamFastBall:
			case eAiPitchType.Changeup:
			case eAiPitchType.Sinker:
			case eAiPitchType.SlowKnuckleball:
			case eAiPitchType.MediumKnuckleball:
			case eAiPitchType.Splitter:
				return eCurveType.None;
			case eAiPitchType.Cutter:
			case eAiPitchType.Curveball:
				return eCurveType.GloveSideLight;
			case eAiPitchType.Slider:
				return eCurveType.GloveSideHeavy;
			case eAiPitchType.TwoSeamFastBall:
				return eCurveType.ThrowingSide;
			}

			// Values of eAiPitchType not named above fall through to no curve.
			return eCurveType.None;
		}

		public static PitchSpeedType GetSpeedType(this eAiPitchType pitchType)
		{
			switch(pitchType)
			{
			// Although listed first, default only catches values not named by the cases below,
			// which then get no speed tier.
			default:
				return PitchSpeedType.None;
			case eAiPitchType.FourSeamFastBall:
			case eAiPitchType.TwoSeamFastBall:
			case eAiPitchType.Cutter:
			case eAiPitchType.Sinker:
				return PitchSpeedType.Fast;
			case eAiPitchType.Changeup:
			case eAiPitchType.Slider:
			case eAiPitchType.MediumKnuckleball:
			case eAiPitchType.Splitter:
				return PitchSpeedType.Medium;
			case eAiPitchType.Curveball:
			case eAiPitchType.SlowKnuckleball:
				return PitchSpeedType.Slow;
			}
		}

		public static float GetMaxOutsideStrikeZoneTargetDistance(this eCurveType curveType)
		{
			AIPitcherConstants constants = ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants;
			switch(curveType)
			{
			case eCurveType.None:
				return constants.NoCurveOutsideZoneMaxDist;
			case eCurveType.ThrowingSide:
				return constants.ThrowSideCurveOutsideZoneMaxDist;
			case eCurveType.GloveSideLight:
				return constants.GloveSideLightCurveOutsideZoneMaxDist;
			case eCurveType.GloveSideHeavy:
				return constants.GloveSideHeavyCurveOutsideZoneMaxDist;
			}
			// A curve type outside the four handled cases allows no distance outside the zone.
			return 0f;
		}

		public static float GetMinCurveDistance(this eCurveType curveType)
		{
			AIPitcherConstants constants = ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants;
			switch(curveType)
			{
			case eCurveType.None:
				// A straight pitch needs no minimum curve, so zero is returned without using the
				// constants.
				return 0f;
			case eCurveType.ThrowingSide:
				return constants.ThrowSideCurveMinCurveDist;
			case eCurveType.GloveSideLight:
				return constants.GloveSideLightCurveMinCurveDist;
			case eCurveType.GloveSideHeavy:
				return constants.GloveSideHeavyCurveMinCurveDist;
			}
			return 0f;
		}
	}
}
