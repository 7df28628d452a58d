using System;
using System.Reflection;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Fair or foul, home run or ground-rule double, from the flight of a batted ball: the game's batted-ball
	// trajectory (BaseballTrajectory over BallisticTrajectory: bounces, the fence) and its foul detection
	// (FoulDetector), over a field whose fence stands 100 m from home plate toward center field
	// (home plate at the origin, first-base line along +x, third-base line along +z).
	// Compiled once BallGameModel and its dependencies are in the build (define GAMEPLAY_IN_BUILD).
	public class BattedBallRulesTests
	{
		const float kFenceDistance = 100f;
		const float kFenceHeight = 3f;

		static void SetField(object target, string name, object value)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field != null)
				{
					field.SetValue(target, value);
					return;
				}
			}
			throw new ArgumentException(name);
		}

		// The field as the ball game scene holds it: the model with its fielder constants and bases, the camera
		// manager's constants (catch heights are scaled by the fielding view) and the fence.
		static BallConstants CreateField()
		{
			TestSetup.FreshStart();

			GameObject cameraObject = new GameObject("CameraManager");
			cameraObject.SetActive(false);
			CameraManager cameraManager = cameraObject.AddComponent<CameraManager>();
			SetField(cameraManager, "_cameraConstants", ScriptableObject.CreateInstance<CameraConstants>());
			typeof(ManagerSingleton<CameraManager>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, cameraManager);

			GameObject modelObject = new GameObject("BallGameModel");
			modelObject.AddComponent<NetworkView>();
			BallGameModel model = modelObject.AddComponent<BallGameModel>();
			SetField(model, "_fielderConstants", ScriptableObject.CreateInstance<FielderConstants>());

			Base[] bases = new Base[4];
			Vector3[] basePositions = { new Vector3(27.43f, 0f, 0f), new Vector3(27.43f, 0f, 27.43f), new Vector3(0f, 0f, 27.43f), Vector3.zero };
			for (int i = 0; i < bases.Length; ++i)
			{
				bases[i] = new GameObject("Base" + i).AddComponent<Base>();
				bases[i].Type = (eThrowLocation)i;
				bases[i].transform.position = basePositions[i];
			}
			typeof(BallGameModel).GetProperty("Bases").SetValue(model, bases);

			// One straight wall across the outfield, perpendicular to the center-field direction; it meets both foul lines.
			GameObject fence = new GameObject("Fence");
			fence.layer = LayerMask.NameToLayer("Fence");
			fence.transform.position = new Vector3(1f, 0f, 1f).normalized * kFenceDistance + Vector3.up * (kFenceHeight * 0.5f);
			fence.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
			fence.AddComponent<BoxCollider>().size = new Vector3(400f, kFenceHeight, 1f);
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
			BaseballTrajectory trajectory = Hit(ballConstants, new Vector2(1f, 1f), 30f, 30f);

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
