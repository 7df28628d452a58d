using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The touch controls of a game: the HUD's buttons and zones (assets/Resources/UI/Prefabs/HUDPrefab) take the touches
	// through NGUI and fake the game's inputs in the InputManagerAbstractionLayer, which the user's controllers read; and
	// the first game opens the controls tutorial pages once. Typed buttons and axes (the host's button, hold and axis
	// lines) reach the same controllers through the layer.
	public class MobileControlsTests : IDisposable
	{
		const float kFrame = 1f / 30f;
		/// <summary>
		/// Tests set this to "done" before starting, so the tutorial pages do not open; only the
		/// tutorial test leaves it unset.
		/// </summary>
		const string kTutorialSeenKey = "TutorialPagesInGameKey";
		// The options' buttons that pick the classic (on-screen buttons) or the touch (swipe) controls.
		const string kClassicControls = "UI_LeftBumper_C0";
		const string kTouchControls = "UI_RightBumper_C0";

		readonly ContextLog _log = new ContextLog();

		// A first start of the game, with its saves and preferences in a folder of their own.
		public MobileControlsTests()
		{
			// A new folder per test instance, so each test is a first start.
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "rbi-mobile-tests-" + Guid.NewGuid().ToString("N")));
			TestSetup.FreshStart();
			GFContext.ClassEventHandler = _log;
		}

		public void Dispose()
		{
			GFContext.ClassEventHandler = null;
		}

		static void Press(string button)
		{
			EngineInput.TapButton(button);
			EngineLoop.RunFor(1f, kFrame);
		}

		/// <summary>
		/// Held 0.1 s, then released for 0.4 s, so each push counts as one menu step.
		/// </summary>
		static void Push(string axis, float value)
		{
			EngineInput.SetAxis(axis, value);
			EngineLoop.RunFor(0.1f, kFrame);
			EngineInput.SetAxis(axis, 0f);
			EngineLoop.RunFor(0.4f, kFrame);
		}

		// A finger dragged across the 1280x720 screen in a few frames, then lifted.
		static void Drag(Vector2 from, Vector2 to)
		{
			// The finger rests a frame where it starts, then moves a fifth of the way each frame.
			// From (900, 450) to (900, 150) the steps are y 390, 330, 270, 210 and 150.
			EngineInput.BeginTouch(0, from);
			EngineLoop.RunFrame(kFrame);
			for (int i = 1; i <= 5; i++)
			{
				EngineInput.MoveTouch(0, Vector2.Lerp(from, to, i / 5f));
				EngineLoop.RunFrame(kFrame);
			}
			EngineInput.EndTouch(0, to);
			EngineLoop.RunFrame(kFrame);
		}

		static void RunUntil(Func<bool> done)
		{
			// At most 1800 frames, a minute at 30 fps. It does not fail by itself: callers check
			// afterwards.
			for (int i = 0; i < 30 * 60 && !done(); i++)
			{
				EngineLoop.RunFrame(kFrame);
			}
		}

		// Boots; in the options (SETTINGS, the main menu's fourth tile) picks the controls and steps the fielding from
		// manual toward automatic; picks an exhibition (the user on the home side pitches first, on the away side bats
		// first), takes the proposed starting pitcher and plays until the game has started.
		void StartExhibition(bool userPitchesFirst, string controls, int fieldingSteps = 0, int seed = 7)
		{
			Assert.True(EngineLoop.LoadLevel("Boot", false));
			EngineLoop.RunFor(8f, kFrame);
			TestSetup.WaitForPlayerData(_log);
			TestSetup.SeedSimulation(seed);
			EngineInput.TapKey(KeyCode.Return);
			EngineLoop.RunFor(1f, kFrame);
			// Three steps right from the first tile reach SETTINGS, the fourth.
			for (int i = 0; i < 3; i++)
			{
				Push("DPad_Horizontal_C0", 1f);
			}
			Press("UI_Select_C0");
			Press(controls);
			// One step down to the fielding stepper, only when it is to be changed.
			if (fieldingSteps > 0)
			{
				Push("DPad_Vertical_C0", -1f);
			}
			for (int i = 0; i < fieldingSteps; i++)
			{
				Push("DPad_Horizontal_C0", 1f);
			}
			Press("UI_Back_C0");
			// Three steps left, back to the first tile.
			for (int i = 0; i < 3; i++)
			{
				Push("DPad_Horizontal_C0", -1f);
			}
			Press("UI_Select_C0");
			if (userPitchesFirst)
			{
				// Action1 swaps the sides: the user is at home and pitches first.
				Press("UI_Action1_C0");
			}
			Press("UI_Select_C0");
			Press("UI_Select_C0");
			EngineLoop.RunFor(10f, kFrame);
			Press("UI_Select_C0");
			RunUntil(() => _log.EnteredNames.Contains("InGameContext"));
			Assert.Contains("InGameContext", _log.EnteredNames);
		}

		static GameObject ActiveHudControl<T>() where T : Component
		{
			// The first active one, or null when none shows.
			T control = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
			return control != null ? control.gameObject : null;
		}

		[Fact]
		public void ADragDownTheSwingZoneSwings()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(false, kTouchControls);
			RunUntil(() => ActiveHudControl<FakeInputSlide>() != null);
			EngineLoop.RunFor(1f, kFrame);
			Runner batter = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
			Assert.Equal(BattingState.Idle, batter.BattingState);

			Drag(new Vector2(900f, 450f), new Vector2(900f, 150f));
			int swingFrames = 0;
			// Counts the frames of the next third of a second in which the batter is swinging.
			for (int i = 0; i < 10; i++)
			{
				EngineLoop.RunFrame(kFrame);
				swingFrames += batter.BattingState == BattingState.Swinging ? 1 : 0;
			}

			// a whole swing, not one checked within its first 0.1 s
			Assert.True(swingFrames > 4, "swing frames: " + swingFrames);
		}

		// Plays the user's pitches as they come, up to a count; at each pitch the batter does what the action says.
		static void PlayPitches(int count, Func<bool> done, Action atPitch)
		{
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			// Stops early once the condition holds, and after the count at the latest.
			for (int i = 0; i < count && !done(); i++)
			{
				RunUntil(() => model.WasBallPitched);
				atPitch();
				// Waits for the pitch to end, so the next loop waits for a new pitch.
				RunUntil(() => !model.WasBallPitched);
			}
		}

		// The user's batters swing at every pitch and the computer fields: a play ends when its runners are safe or out.
		// Seeded, a throw goes to the fielder covering the base to which the user's runner is forced and who stays put:
		// the fielder catching it where he covers the base (Base.FieldingPosition) touches the base and puts him out.
		[Fact]
		public void EveryPlayOfTheUsersBattingEndsWithTheComputerFielding()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			// Two fielding steps and seed 12: the throws described above depend on this seed.
			StartExhibition(false, kClassicControls, 2, 12);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			Func<bool> inPlay = () => model.WasBallHit && model.State == eBallGameState.Play;
			int plays = 0;
			model.OnBallHit += hitType => ++plays;

			// A tap on the swing button, then the button held as the next pitch comes, at timings that vary.
			for (int step = 0; step < 30 && plays < 3; step++)
			{
				EngineInput.Tap(0, new Vector2(1140f, 130f));
				// The wait cycles through 0.40, 0.42 … 0.52 s, repeating every seven rounds.
				EngineLoop.RunFor(0.4f + 0.02f * (step % 7), kFrame);
				EngineInput.BeginTouch(0, new Vector2(1140f, 130f));
				EngineLoop.RunFor(0.3f, kFrame);
				EngineInput.EndTouch(0, new Vector2(1140f, 130f));
				EngineLoop.RunFor(1f, kFrame);
				RunUntil(() => !inPlay());
				// Every round must close its play within a minute; at most 30 rounds are tried.
				Assert.False(inPlay(), "a play still open after a minute");
			}

			Assert.Equal(3, plays);
		}

		[Fact]
		public void ATakenPitchIsABallOutsideTheStrikeZoneAndAStrikeInIt()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(false, kClassicControls);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			List<PlayResult> calls = new List<PlayResult>();
			List<bool> inZone = new List<bool>();
			model.OnPitchResult += result =>
			{
				calls.Add(result);
				// Whether the ball entered the zone is taken when the call is made.
				inZone.Add(model.Baseball.EnteredStrikeZone);
			};

			// Stops once both a ball and a strike were called, after at most 12 pitches. The user
			// never swings.
			PlayPitches(12, () => calls.Contains(PlayResult.Ball) && calls.Contains(PlayResult.Strike), () => { });

			Assert.Contains(PlayResult.Ball, calls);
			// Each call must match its pitch: a ball in the zone is a strike, one outside it is a
			// ball.
			Assert.Equal(inZone.ConvertAll(entered => entered ? PlayResult.Strike : PlayResult.Ball), calls);
		}

		// The HUD's stick (the left half of the screen in manual fielding): a finger put on it and pushed up runs the
		// user's fielder up the field, as the pad's stick does.
		[Fact]
		public void AFingerPushedUpTheTouchStickRunsTheUsersFielderUpTheField()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(true, kClassicControls);
			// While the user pitches, this spot is the pitch button.
			Fielder fielder = PitchUntilTheUserFields(() => EngineInput.Tap(0, new Vector2(1140f, 130f)));

			// The distance on the ground plane from the origin.
			float distanceFromHome = fielder.GetXZPosition().magnitude;
			// x 320 lies in the left half of the screen; the finger then moves 100 pixels up.
			EngineInput.BeginTouch(0, new Vector2(320f, 300f));
			EngineLoop.RunFrame(kFrame);
			EngineInput.MoveTouch(0, new Vector2(320f, 400f));
			EngineLoop.RunFor(0.5f, kFrame);
			EngineInput.EndTouch(0, new Vector2(320f, 400f));

			Assert.True(fielder.GetXZPosition().magnitude > distanceFromHome + 1f);
		}

		// Pitches (the action) once a second until a ball is in play and the user fields it by hand; his fielder.
		static Fielder PitchUntilTheUserFields(Action pitch)
		{
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			Fielder fielder = null;
			// At most 300 seconds of frames. A pitch is typed once every 30 frames, and only while
			// no ball is pitched.
			for (int frame = 0; frame < 30 * 300 && fielder == null; frame++)
			{
				if (frame % 30 == 0 && !model.WasBallPitched)
				{
					pitch();
				}
				EngineLoop.RunFrame(kFrame);
				Fielder focused = model.FielderDispatcher.FocusedFielder;
				// Fielding by hand: the fielding camera and a focused fielder that the AI does not
				// control.
				if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding && focused != null && !focused.FielderController.AiMode)
				{
					fielder = focused;
				}
			}
			Assert.NotNull(fielder);
			EngineLoop.RunFor(1f, kFrame);
			return fielder;
		}

		// Pushes the stick toward a place on the field as the screen shows it.
		static void Steer(Fielder fielder, Vector3 place)
		{
			Camera camera = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
			// The direction on screen from the fielder to the place; depth is dropped and the
			// stick gets unit length.
			Vector3 toPlace = camera.WorldToScreenPoint(place) - camera.WorldToScreenPoint(fielder.GetPosition());
			Vector2 stick = new Vector2(toPlace.x, toPlace.y).normalized;
			EngineInput.SetAxis("AnalogHorizontal_C0", stick.x);
			EngineInput.SetAxis("AnalogVertical_C0", stick.y);
		}

		// Fielding by hand with the pad: the stick runs the user's fielder to the ball; holding it, a pad direction and
		// Fielding_Throw_C0 throw it to that base (right is first, up second), where the fielder covering it catches it.
		[Fact]
		public void TheUsersFielderRunsToTheBallAndThrowsItByPadToTheBaseCoverer()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(true, kClassicControls);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			Fielder fielder = null;
			// Up to 10 plays, until the user's fielder holds the ball.
			for (int play = 0; play < 10 && (fielder == null || !fielder.HasBall); play++)
			{
				PitchUntilTheUserFields(() => EngineInput.TapButton("Pitching_Pitch_C0"));
				RunUntil(() =>
				{
					fielder = model.FielderDispatcher.FocusedFielder;
					if (fielder != null)
					{
						Steer(fielder, model.Baseball.GetPosition());
					}
					// Also stops when fielding ends without him getting the ball, so the next play
					// is tried.
					return !model.FieldingMode || fielder != null && fielder.HasBall;
				});
			}
			Assert.True(fielder.HasBall);
			// The stick is released, so only the pad gives the throw's direction.
			EngineInput.SetAxis("AnalogHorizontal_C0", 0f);
			EngineInput.SetAxis("AnalogVertical_C0", 0f);
			// The throw is typed only once the fielder's current action can be interrupted.
			RunUntil(() => fielder.CurrentAction.Interruptable);

			Fielder receiver = null;
			model.OnBallThrownAttempt += (thrower, coverer, type, willBeReceived, catchTime) => receiver = coverer;
			// A fielder who covers first himself throws to second instead.
			bool toFirst = fielder.LocationTypeToCover != eThrowLocation.ke_FirstBase;
			string direction = toFirst ? "DPad_Horizontal_C0" : "DPad_Vertical_C0";
			EngineInput.SetAxis(direction, 1f);
			EngineInput.TapButton("Fielding_Throw_C0");
			EngineLoop.RunFor(0.2f, kFrame);
			EngineInput.SetAxis(direction, 0f);
			RunUntil(() => model.Baseball.Owner != null && model.Baseball.Owner != fielder);

			Assert.NotNull(receiver);
			Assert.Equal(toFirst ? eThrowLocation.ke_FirstBase : eThrowLocation.ke_SecondBase, receiver.LocationTypeToCover);
			Assert.Equal(receiver, model.Baseball.Owner);

			// The play over, the user pitches again without the fielding stick.
			RunUntil(() => ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat);
			Assert.NotNull(ActiveHudControl<MobilePitchButton>());
			Assert.Null(ActiveHudControl<InGameFakeAnalogue>());
		}

		// A loose ball lying still: the stick held toward it runs the user's fielder onto it, and he picks it up there (he
		// made dives at it from far off, each missed and followed by a second's stop short of it).
		[Fact]
		public void TheStickHeldTowardALooseBallRunsTheUsersFielderOntoItAndHePicksItUp()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(true, kClassicControls);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			Fielder fielder = PitchUntilTheUserFields(() => EngineInput.TapButton("Pitching_Pitch_C0"));
			Vector3 ballPosition = Vector3.zero;
			RunUntil(() =>
			{
				// Still means no owner and the same position as on the last frame. The first frame
				// compares with zero.
				bool still = model.Baseball.Owner == null && model.Baseball.GetPosition() == ballPosition;
				ballPosition = model.Baseball.GetPosition();
				return still;
			});
			int missed = 0;
			model.OnCatchFailed += catcher => ++missed;

			RunUntil(() =>
			{
				Steer(fielder, model.Baseball.GetPosition());
				return fielder.HasBall || missed > 0;
			});

			Assert.Equal(0, missed);
			Assert.True(fielder.HasBall);
		}

		// The user swings and pitches (the computer fields for him); on each ball in play a runner of his who stands on a
		// base is sent on to the next one: not only on the first play.
		[Fact]
		public void ATypedAdvanceSendsTheUsersRunnerOnToTheNextBaseOnEveryPlay()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(false, kClassicControls, 2);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			int hits = 0;
			int sentOnHit = 0;
			int sent = 0;
			bool wasPitched = false;
			model.OnBallHit += hitType => ++hits;

			for (int frame = 0; frame < 30 * 600 && sent < 2; frame++)
			{
				// The swing starts 0.15 s after each new pitch, held for 0.4 s.
				if (model.WasBallPitched && !wasPitched)
				{
					EngineLoop.RunFor(0.15f, kFrame);
					EngineInput.PressButton("Batting_Swing_C0");
					EngineLoop.RunFor(0.4f, kFrame);
					EngineInput.ReleaseButton("Batting_Swing_C0");
				}
				wasPitched = model.WasBallPitched;
				if (frame % 30 == 0 && !wasPitched)
				{
					EngineInput.TapButton("Pitching_Pitch_C0");
				}
				// sentOnHit < hits allows one send per ball hit, so the second send must come on a
				// later play. A runner bound for first is the batter and is skipped.
				Runner runner = sentOnHit < hits && model.FieldingMode ? model.RunnerCollection.ActiveRunners.FirstOrDefault(r =>
					r.RunnerController.IsUserControllable && !r.IsRunning && r.IsSafeAtCurrentBase && r.NextBase.Type != eThrowLocation.ke_FirstBase) : null;
				if (runner != null)
				{
					// up the pad is second base, left third, down home
					string axis = runner.NextBase.Type == eThrowLocation.ke_ThirdBase ? "DPad_Horizontal_C0" : "DPad_Vertical_C0";
					// Second is +1 on the vertical axis, home −1 on it, third −1 on the
					// horizontal.
					EngineInput.SetAxis(axis, runner.NextBase.Type == eThrowLocation.ke_SecondBase ? 1f : -1f);
					EngineLoop.RunFrame(kFrame);
					EngineInput.TapButton("Running_Advance_C0");
					EngineLoop.RunFor(0.3f, kFrame);
					EngineInput.SetAxis(axis, 0f);
					Assert.True(runner.IsRunning);
					sentOnHit = hits;
					++sent;
				}
				EngineLoop.RunFrame(kFrame);
			}

			Assert.Equal(2, sent);
		}

		// The batter is no runner before he hits: an advance toward first typed as the computer pitches sends nobody, and
		// he is still at the plate when the pitch is caught.
		[Fact]
		public void AnAdvanceTypedAsTheComputerPitchesLeavesTheBatterAtThePlate()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(false, kClassicControls);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			int sent = 0;
			model.OnRunToNextBase += (runner, inputDriven, steal) => ++sent;
			Fielder pitcher = model.FielderCollection.Get(eDefensePosition.ke_Pitcher);

			// The advance is typed once the pitch has started; right on the pad is first base.
			RunUntil(() => pitcher.PitchStarted);
			EngineInput.SetAxis("DPad_Horizontal_C0", 1f);
			EngineLoop.RunFrame(kFrame);
			EngineInput.TapButton("Running_Advance_C0");
			EngineLoop.RunFor(0.3f, kFrame);
			EngineInput.SetAxis("DPad_Horizontal_C0", 0f);
			RunUntil(() => model.WasPitchCaught);

			Assert.Equal(0, sent);
			Assert.True(model.CurrentBatter.IsBatting);
		}

		// The running diamond at the bottom left of the HUD, by base: first, second, third, home.
		static readonly Vector2[] kRunningBasesOnScreen = { new Vector2(310f, 180f), new Vector2(190f, 300f), new Vector2(70f, 180f), new Vector2(190f, 60f) };

		// The user bats with the swing button; with a ball in play, a drag from the base a runner of his stands on to the
		// next one on the HUD's running diamond sends him there, and a drag back returns him.
		[Fact]
		public void ADragFromARunnersBaseToTheNextOneSendsHimThereAndADragBackReturnsHim()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(false, kClassicControls, 0, 1);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			Vector2 swingButton = new Vector2(1140f, 130f);
			Runner runner = null;
			bool wasPitched = false;
			for (int frame = 0; frame < 30 * 600 && runner == null; frame++)
			{
				if (model.WasBallPitched && !wasPitched)
				{
					EngineLoop.RunFor(0.15f, kFrame);
					EngineInput.BeginTouch(0, swingButton);
					EngineLoop.RunFor(0.4f, kFrame);
					EngineInput.EndTouch(0, swingButton);
				}
				wasPitched = model.WasBallPitched;
				EngineLoop.RunFrame(kFrame);
				// the ball not in a fielder's hand: one holding it at the base tags out a runner who steps off
				runner = model.FieldingMode && model.Baseball.Owner == null && ActiveHudControl<InGameFakeInputDrag>() != null ? model.RunnerCollection.ActiveRunners.FirstOrDefault(r =>
					r.RunnerController.IsUserControllable && !r.IsRunning && r.IsSafeAtCurrentBase && r.NextBase.Type != eThrowLocation.ke_FirstBase) : null;
			}
			Assert.NotNull(runner);

			eThrowLocation from = runner.CurrentBase.Type;
			eThrowLocation to = runner.NextBase.Type;
			Drag(kRunningBasesOnScreen[(int)from], kRunningBasesOnScreen[(int)to]);
			EngineLoop.RunFor(0.3f, kFrame);
			Assert.True(runner.IsRunning);
			Assert.Equal(to, runner.TargetBase.Type);

			// dragged back, he returns
			Drag(kRunningBasesOnScreen[(int)to], kRunningBasesOnScreen[(int)from]);
			EngineLoop.RunFor(0.3f, kFrame);
			Assert.Equal(from, runner.TargetBase.Type);
		}

		// Above the pitch button three toggles pick the speed of the user's pitch (slow at the top, medium the default,
		// fast), as the pad's stick held up or down does; tilting the device steers the pitch in flight, as the stick does.
		[Fact]
		public void APitchPickedSlowByItsToggleAndSteeredByATiltCrossesOutsideTheZone()
		{
			PlayerPrefs.SetString(kTutorialSeenKey, "done");
			StartExhibition(true, kClassicControls);
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			bool inZone = true;
			model.OnPitchResult += result => inZone = model.Baseball.EnteredStrikeZone;
			RunUntil(() => ActiveHudControl<MobilePitchButton>() != null);
			EngineLoop.RunFor(3f, kFrame);
			Assert.False(model.WasBallPitched);

			// The slow toggle, above the pitch button; the tap on the pitch button follows after
			// 0.5 s.
			EngineInput.Tap(0, new Vector2(1140f, 440f));
			EngineLoop.RunFor(0.5f, kFrame);
			EngineInput.Tap(0, new Vector2(1140f, 130f));
			RunUntil(() => model.WasBallPitched);
			Assert.Equal(PitchSpeedType.Slow, model.Baseball.PitchData.Type);
			// A tilt while the ball flies.
			EngineInput.SetAcceleration(new Vector3(0.3f, 0f, -0.95f));
			RunUntil(() => !model.WasBallPitched);

			Assert.False(inZone);
		}

		[Fact]
		public void TheFirstGameOpensTheControlsTutorialOnceAndTheNextGameDoesNot()
		{
			StartExhibition(false, kClassicControls);
			RunUntil(() => _log.EnteredNames.Contains("MobileControlsDetailsContext"));
			Assert.Equal("MobileControlsDetailsContext", _log.Last.Name);
			Assert.True(ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser);

			// Done: back to the game.
			Press("UI_Back_C0");
			Assert.False(ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser);

			// The next start of the game, the same player: no tutorial.
			TestSetup.FreshStart();
			// Cleared so only the contexts entered on the second start count.
			_log.Entered.Clear();
			StartExhibition(false, kClassicControls);
			EngineLoop.RunFor(10f, kFrame);
			Assert.DoesNotContain("MobileControlsDetailsContext", _log.EnteredNames);
		}
	}
}
