/*
 * Tests that drive the game's presentation pieces through the engine loop, each starting from
 * TestSetup.FreshStart. CreateGame boots the game, runs its camera and scene initializations, and
 * hands the managers to the cutscene and uniform tests. The cutscene test checks that the camera
 * switch and pause come and go with the home-run cutscene. The other tests check the uniform
 * renderer's labels, a crowd spectator's delayed animation change and culling, and a camera's
 * eased move into a zone's view.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// What the game shows around the play: the home-run cutscene and the cameras, the uniform texts
	// (assets/Resources/Game/Presentation/GamePresentation), the crowd's spectators (assets/Resources/Game/Crowd) and the
	// scene components of the game's own.
	public class PresentationTests
	{
		// The game's managers the presentation works with, as the game makes them: the boot level (whose bootstrap makes
		// the simulation managers), then the GameManager level and the prefabs of its scene and camera initializations.
		static void CreateGame()
		{
			TestSetup.FreshStart();
			Assert.True(EngineLoop.LoadLevel("Boot", false));
			// Eight seconds of frames at 1/30 s (240 frames) give the boot level's bootstrap time
			// to make the simulation managers before the GameManager level loads.
			EngineLoop.RunFor(8f, 1f / 30f);
			Assert.True(EngineLoop.LoadLevel("GameManager", true));
			foreach (string tag in new[] { Tags.CameraInitialization, Tags.SceneInitialization })
			{
				// The camera initialization runs before the scene initialization, in the array's
				// order.
				GameObject.FindGameObjectWithTag(tag).GetComponent<SceneInitialization>().InitializeLevel();
			}
			EngineLoop.RunFrame(0.1f);
		}

		[Fact]
		public void HomeRunCutscenePlaysInTheCutsceneCameraEndsAndHandsBackToPlay()
		{
			CreateGame();
			Runner batter = ((GameObject)Object.Instantiate(Resources.Load("Game/Prefabs/Runner"))).GetComponent<Runner>();
			// The animator of the batter's body model (the player's model gives it to his Mecanim)
			batter.GetComponent<Mecanim>().Animator = batter.gameObject.AddComponent<Animator>();
			SimulationManager simulation = ManagerSingleton<SimulationManager>.Instance;
			// Unpaused first, so the later IsPaused check shows that the cutscene itself paused
			// the simulation.
			simulation.SetPause(false);
			ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Bat, 0f);
			Assert.Equal(CameraMode.Bat, ManagerSingleton<CameraManager>.Instance.CurrentMode);

			ManagerSingleton<CutsceneManager>.Instance.StartCutscene(CutsceneType.HomeRun, batter, 0.4f, false);
			// Ten frames of 0.1 s, after which the cutscene must already be playing in the
			// cutscene camera.
			EngineLoop.RunFor(1f, 0.1f);

			CutsceneInstance playing = Object.FindObjectOfType<CutsceneInstance>();
			Assert.NotNull(playing);
			Assert.Equal(CutsceneType.HomeRun, playing.CutsceneType);
			Assert.Equal(CameraMode.Cutscene, ManagerSingleton<CameraManager>.Instance.CurrentMode);
			Assert.True(ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Cutscene).enabled);
			Assert.True(simulation.IsPaused);

			// Six more seconds let the cutscene end. Its instance is then gone from the scene, but
			// the held reference still reads CutsceneCompleted.
			EngineLoop.RunFor(6f, 0.1f);

			Assert.Null(Object.FindObjectOfType<CutsceneInstance>());
			Assert.True(playing.CutsceneCompleted);
			Assert.False(simulation.IsPaused);
		}

		[Fact]
		public void PlayerUniformShowsHisNameAndNumberInTheUniformsLabels()
		{
			CreateGame();
			SimulationDataManager data = ManagerSingleton<SimulationDataManager>.Instance;
			// The expected texts "PRICE" and "50" come from this roster player's data.
			PlayerData player = data.GetPlayerList(eRosterType.Original).GetPlayer(100000);
			UniformInfo uniform = new UniformInfo();
			uniform.Id = eUniform.ARI_home;
			uniform.TextInfo = data.GetCYVERAUniformTextInfo(eUniform.ARI_home);
			UniformTextRenderer renderer = ManagerSingleton<UniformTextRenderer>.Instance;

			UniformTextRenderer.UniformTextTexture nameTexture = null;
			renderer.AsyncAcquire(player, uniform, new UniformTextRenderer.FacialHairInfo(null, Color.black), texture => nameTexture = texture);
			// Acquiring is asynchronous: the callback sets nameTexture, and the loop polls for up
			// to 50 frames (5 s of game time).
			for (int frame = 0; frame < 50 && nameTexture == null; ++frame)
			{
				EngineLoop.RunFrame(0.1f);
			}
			Assert.NotNull(nameTexture);

			// The texts the renderer's camera draws: the name and number on the back, the number on the front
			TextMesh[] texts = renderer.GetComponentsInChildren<TextMesh>();
			// The TextMesh children come in this order: name, back number, front number.
			Assert.Equal(new[] { "PRICE", "50", "50" }, texts.Select(t => t.text));
			Assert.Equal(new[] { uniform.TextInfo.NameLabel.fontSize, uniform.TextInfo.BackNumberLabel.fontSize, uniform.TextInfo.FrontNumberLabel.fontSize }, texts.Select(t => t.fontSize));
			Assert.NotNull(texts[0].font);
		}

		[Fact]
		public void SpectatorCheersAfterItsDelayThenSitsAgain()
		{
			TestSetup.FreshStart();
			StopMotionAnimation sit = Resources.Load<StopMotionAnimation>("Game/Crowd/Sit");
			StopMotionAnimation cheer = Resources.Load<StopMotionAnimation>("Game/Crowd/Cheer");
			Transform chair = new GameObject("Chair").transform;
			StopMotion spectator = new StopMotion(chair, Resources.Load<Material>("Game/Crowd/CrowdMale"), sit, sit.GetRandomFrameIndex());
			Vector3 scale = new Vector3(1f, 1.2f, 1f);

			// The cheer starts after a 0.3 s delay. The first 0.2 s step still shows sit, and the
			// second brings the total to 0.4 s, past the delay.
			spectator.ChangeAnimation(cheer, null, 0.3f);
			spectator.Execute(0.2f, ref scale);
			Assert.Same(sit, spectator.PlayingAnimation);
			// The scale given by ref is applied to the spectator's model child.
			Assert.Equal(scale, chair.GetChild(0).localScale);

			spectator.Execute(0.2f, ref scale);
			Assert.Same(cheer, spectator.PlayingAnimation);

			// Eleven steps of 0.1 s (1.1 s) go by, after which the cheer is over and the spectator
			// sits again.
			for (int i = 0; i < 11; ++i)
			{
				spectator.Execute(0.1f, ref scale);
			}
			Assert.Same(sit, spectator.PlayingAnimation);

			// Culling disables the renderer of the model child.
			spectator.Culled = true;
			Assert.False(chair.GetChild(0).GetComponent<Renderer>().enabled);
		}

		[Fact]
		public void CameraEasesIntoTheViewOfACameraZone()
		{
			TestSetup.FreshStart();
			GameObject cameraObject = new GameObject("Camera");
			cameraObject.AddComponent<Camera>().fieldOfView = 60f;
			Sellaria_Camera sellariaCamera = cameraObject.AddComponent<Sellaria_Camera>();
			sellariaCamera.mo_CameraBoundaries = new Sellaria_Camera.CameraBoundaries();
			Zone_Camera zone = new GameObject("Zone").AddComponent<Zone_Camera>();
			zone.mo_CameraBoundaries = new Sellaria_Camera.CameraBoundaries();
			zone.mf_FOV = 40f;
			zone.mv3_CameraOffset = new Vector3(0f, 2f, -1f);
			zone.mf_TransitionTime = 1f;

			EngineLoop.RunFrame(0.1f);
			sellariaCamera.StartTransition(zone);
			// Half of the zone's one-second transition, so the field of view lies strictly between
			// 60 and 40.
			EngineLoop.RunFor(0.5f, 0.1f);
			float halfWayFov = cameraObject.GetComponent<Camera>().fieldOfView;
			Assert.True(halfWayFov < 60f && halfWayFov > 40f);

			// One more second runs past the transition's end, so the camera holds the zone's field
			// of view and offset exactly.
			EngineLoop.RunFor(1f, 0.1f);
			Assert.Equal(40f, cameraObject.GetComponent<Camera>().fieldOfView);
			Assert.Equal(new Vector3(0f, 2f, -1f), sellariaCamera.GetOffset());
		}
	}
}
