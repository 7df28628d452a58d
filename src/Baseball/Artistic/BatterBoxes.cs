/*
 * Computes the two batter's box centres and their half-size in metres from the field constants.
 * The boxes sit on either side of home plate, along the plate's axes turned 45 degrees about world
 * up.
 */
using UnityEngine;

namespace Game
{
	public class BatterBoxes
	{
		public BatterBoxes(Transform homePlate, FieldDimensionConstants constants) 
		{
			// Half width and half length, converted from feet to metres.
			kExtents = new Vector2(
							(float)constants.BatterBoxes.Width / 2 * ConversionUtils.kFootToMeter,
							(float)constants.BatterBoxes.Length / 2 * ConversionUtils.kFootToMeter
			);
			kDistanceFromHomeCenter = (constants.BatterBoxes.DistanceToHome + constants.Bases.HomeWidth / 2f) * ConversionUtils.kInchToFoot * ConversionUtils.kFootToMeter;

			Forward = homePlate.forward;
			Right = homePlate.right;
			const float kAngle = 45.0f;
			Quaternion angleAxis = Quaternion.AngleAxis(kAngle, Vector3.up);
			Forward = angleAxis * Forward ;
			Right = angleAxis * Right;
			// Each centre lies the inner gap plus half a box width from the plate, mirrored left
			// and right. The inner gap is DistanceToHome plus half the plate width, converted from
			// inches. Both boxes then shift along Forward by VerticalOffset.
			Vector3 sideOffset = (kDistanceFromHomeCenter + kExtents.x) * Right;
			Vector3 verticalOffset = constants.BatterBoxes.VerticalOffset * ConversionUtils.kInchToFoot * ConversionUtils.kFootToMeter * Forward;
			LeftBoxPosition = homePlate.position - sideOffset + verticalOffset;
			RightBoxPosition = homePlate.position + sideOffset + verticalOffset;
		}

		public Vector3 Forward { get; private set; }
		public Vector3 Right { get; private set; }

		public Vector3 LeftBoxPosition { get; private set; }
		public Vector3 RightBoxPosition { get; private set; }

		public readonly Vector2 kExtents;
		private readonly float kDistanceFromHomeCenter;
	}
}
