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
		// The field as the game loads it: Boston's stadium with its fence, and the ball game's level (the model with its
		// fielder constants, the camera manager: catch heights are scaled by the fielding view), and the bases at their
		// places on the field.
		static BallConstants CreateField()
		{
			TestSetup.FreshStart();
			Assert.True(EngineLoop.LoadLevel("stadium_BOS_D", false));
			Assert.True(EngineLoop.LoadLevel("GameManager", true));
			GameObject.FindGameObjectWithTag(Tags.CameraInitialization).GetComponent<SceneInitialization>().InitializeLevel();
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;

			Base[] bases = new Base[4];
			Vector3[] basePositions = { new Vector3(27.43f, 0f, 0f), new Vector3(27.43f, 0f, 27.43f), new Vector3(0f, 0f, 27.43f), Vector3.zero };
			for (int i = 0; i < bases.Length; ++i)
			{
				bases[i] = new GameObject("Base" + i).AddComponent<Base>();
				bases[i].Type = (eThrowLocation)i;
				bases[i].transform.position = basePositions[i];
			}
			typeof(BallGameModel).GetProperty("Bases").SetValue(model, bases);
			FoulDetector.FindFoulPoles();

			return ScriptableObject.CreateInstance<BallConstants>();
		}

		static BaseballTrajectory Hit(BallConstants ballConstants, Vector2 direction, float speed, float elevationDegrees)
		{
			float elevation = elevationDegrees * Mathf.Deg2Rad;
			Vector3 velocity = direction.normalized.ToVector3XZ() * (speed * Mathf.Cos(elevation)) + Vector3.up * (speed * Mathf.Sin(elevation));
			return new BaseballTrajectory(Vector3.up, velocity, 0f, Physics.gravity.y, ballConstants, true, false);
		}

		[Fact]
		public void FlyBallOverTheFenceInFairTerritoryIsAHomeRun()
		{
			BallConstants ballConstants = CreateField();
			BaseballTrajectory trajectory = Hit(ballConstants, new Vector2(1f, 1f), 45f, 30f);

			Assert.Equal(eFoulTrigger.None, FoulDetector.GetFoulTrigger(trajectory, 0.04f));
			Assert.False(trajectory.BounceInside);
		}

		[Fact]
		public void FairBallBouncingOverTheFenceIsAGroundRuleDouble()
		{
			BallConstants ballConstants = CreateField();
			BaseballTrajectory trajectory = Hit(ballConstants, new Vector2(1f, 1f), 33f, 30f);

			Assert.Equal(eFoulTrigger.None, FoulDetector.GetFoulTrigger(trajectory, 0.04f));
			Assert.True(trajectory.BounceInside);
			Assert.True(trajectory.TerminateOutside);
		}

		[Fact]
		public void FairBallThatStaysInTheParkIsInPlay()
		{
			BallConstants ballConstants = CreateField();
			BaseballTrajectory trajectory = Hit(ballConstants, new Vector2(1f, 1f), 25f, 20f);

			Assert.Equal(eFoulTrigger.None, FoulDetector.GetFoulTrigger(trajectory, 0.04f));
			Assert.True(trajectory.BounceInside);
			Assert.False(trajectory.TerminateOutside);
		}

		[Fact]
		public void BallHitOutsideTheThirdBaseLineIsFoul()
		{
			BallConstants ballConstants = CreateField();
			BaseballTrajectory trajectory = Hit(ballConstants, new Vector2(-0.3f, 1f), 35f, 25f);

			Assert.Equal(eFoulTrigger.TouchGroundFenceOrOutOfPlay, FoulDetector.GetFoulTrigger(trajectory, 0.04f));
		}
	}
}
