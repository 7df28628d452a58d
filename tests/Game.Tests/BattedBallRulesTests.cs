using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Fair or foul, home run or ground-rule double, from the flight of a batted ball: the game's batted-ball
	// trajectory (BaseballTrajectory over BallisticTrajectory: bounces, the fence) and its foul detection
	// (FoulDetector), in Boston's stadium, whose fence stands about 120 m from home plate toward center field
	// (home plate at the origin, first-base line along +x, third-base line along +z).
	public class BattedBallRulesTests
	{
		// The field as the game loads it for the exhibition at Boston (TestSetup.StartExhibitionAtHome): the stadium with
		// its fence and foul poles, the bases at their places, and the ball's constants.
		static BallConstants CreateField()
		{
			return TestSetup.StartExhibitionAtHome("batted").Baseball.Constants;
		}

		static BaseballTrajectory Hit(BallConstants ballConstants, Vector2 direction, float speed, float elevationDegrees)
		{
			float elevation = elevationDegrees * Mathf.Deg2Rad;
			// Worked example: (1, 1) at 45 m/s and 30° gives 45·cos30° ≈ 38.97 m/s along the
			// ground and 22.5 m/s up.
			Vector3 velocity = direction.normalized.ToVector3XZ() * (speed * Mathf.Cos(elevation)) + Vector3.up * (speed * Mathf.Sin(elevation));
			// The ball starts 1 m above home plate.
			return new BaseballTrajectory(Vector3.up, velocity, 0f, Physics.gravity.y, ballConstants, true, false);
		}

		[Fact]
		public void FlyBallOverTheFenceInFairTerritoryIsAHomeRun()
		{
			BallConstants ballConstants = CreateField();
			BaseballTrajectory trajectory = Hit(ballConstants, new Vector2(1f, 1f), 45f, 30f);

			Assert.Equal(eFoulTrigger.None, FoulDetector.GetFoulTrigger(trajectory, 0.04f));
			// The first ground contact is not inside the fence: the ball left the park.
			Assert.False(trajectory.BounceInside);
		}

		[Fact]
		public void BallHitOutsideTheThirdBaseLineIsFoul()
		{
			BallConstants ballConstants = CreateField();
			// A negative x is on the foul side of the third-base line, which runs along +z.
			BaseballTrajectory trajectory = Hit(ballConstants, new Vector2(-0.3f, 1f), 35f, 25f);

			Assert.Equal(eFoulTrigger.TouchGroundFenceOrOutOfPlay, FoulDetector.GetFoulTrigger(trajectory, 0.04f));
		}
	}
}
