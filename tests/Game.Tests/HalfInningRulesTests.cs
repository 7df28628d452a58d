using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The rules a game rests on, through the ball game's model (BallGameModel), its runners (RunnerCollection,
	// RunnerDispatcher) and its official scorer (OfficialScorer, into the GameScore line score and the LineupCards'
	// batting and pitching lines): the count, walks forcing the runners on, hits and runs, fly outs, force outs and
	// double plays, the third out and the side changing, extra innings and the ends of a game; the umpires' calls
	// (UmpireDispatcher).
	// The game is an exhibition the user picks from the main menu, his Boston at home against the computer's St. Louis,
	// at its first pitch: the user's pitcher waits, and frames run only while a runner comes on. The tests send the
	// runners on and make them touch the bases as the running states do, and end each play as the play state does
	// (BallGameModel.EndPlay, then the runners' reset of BallGameModel.ResetPlay).
	public class HalfInningRulesTests
	{
		readonly BallGameModel _model;
		readonly GameScore _score;
		readonly Base[] _bases;

		/// <summary>
		/// xUnit makes a new instance for each test, so each test starts from its own exhibition at
		/// its first pitch.
		/// </summary>
		public HalfInningRulesTests()
		{
			_model = TestSetup.StartExhibitionAtHome("rules");
			_score = _model.Score;
			_bases = _model.Bases;
			// The tests bring on their runners, then the batter: the game's first batter leaves, as at a new half-inning.
			_model.RunnerDispatcher.CleanupRunners(true);
		}

		// A runner of the offense (the batter of the given slot of the batting order) made as BallGameModel makes a new
		// batter (the player factory, his player data, the runner collection) and activated on his base as the runner
		// dispatcher activates the batter at home plate. Runners are placed lead runner first, as they came to bat.
		Runner PlaceRunner(int battingSlot, eBaseType baseType)
		{
			Runner runner = null;
			Dictionary<Type, CreationInfo> creation = new Dictionary<Type, CreationInfo> { { typeof(Runner), new CreationInfo(typeof(Runner), 1, true) } };
			// The runner is made asynchronously; RunUntil waits for the callback.
			ManagerSingleton<PlayerFactory>.Instance.CreateInstances(_model.transform, creation, created => runner = created[typeof(Runner)].GetCreatedObjects<Runner>()[0]);
			TestSetup.RunUntil(() => runner != null);

			LineupCard.BatterEntry entry = _model.GetOffenseLineup().GetCurrentBatterEntry(battingSlot);
			runner.SetPlayerData(entry, _model.OffenseUniform, _model.GetOffenseSide());
			_model.RunnerCollection.AddRunner(runner);
			// Runs this runner scores are charged to the current pitcher.
			runner.ResponsiblePitcher = _model.GetCurrentPitcherEntry();
			runner.ActivateNewRunner(entry, _model.OffenseUniform, baseType);
			// Frames run until the runner has a controller, which the running calls below use.
			TestSetup.RunUntil(() => runner.RunnerController != null);
			return runner;
		}

		// The next batter of the batting order steps in.
		Runner StepIn()
		{
			// The next at-bat is set before the index is read, so the index is the new batter's.
			_model.InitNextAtBat();
			return PlaceRunner(_model.GetTeamBatterIndex(_model.GetOffenseSide()), eBaseType.ke_HomePlate);
		}

		// The catcher catches a pitch the batter took: a strike in the zone, a ball out of it. The zone is set as only a
		// pitch's flight (BaseballStatePitched) finds it: a pitch thrown would let the computer's batter swing at his rates.
		void Pitch(bool inStrikeZone)
		{
			// The property is set by reflection through its name: a rename breaks this when the
			// test runs, not when it compiles.
			typeof(Baseball).GetProperty("EnteredStrikeZone").SetValue(_model.Baseball, inStrikeZone);
			_model.DispatchPitchCaught(null, 0f);
		}

		// The batter hits a fair ball (the bat's contact: Baseball.Hit, here a drive to the left-center gap) and runs to
		// first base.
		void BallInPlay(Runner batter, eHitType hitType)
		{
			_model.Baseball.Hit(new Vector3(20f, 9f, 20f), hitType);
			RunToNextBase(batter);
		}

		void RunToNextBase(Runner runner)
		{
			// Sent on neither by input nor as a steal.
			_model.DispatchRunToNextBase(runner, false, false);
		}

		// The runner reaches the base he runs to.
		static void TouchBase(Runner runner)
		{
			// Used only on a runner already sent on: he touches the base he runs to.
			runner.DispatchBaseTouched(runner.TargetBase);
		}

		// The play ends (at the third out the play state, BallGameStatePlay, has ended it); before the next one the
		// runners who scored or are out leave the field and the others start from the base they hold.
		void EndPlay()
		{
			if (!_model.IsHalfInningOver())
			{
				_model.EndPlay();
			}
			// At a new half-inning the cleanup takes every runner off.
			_model.RunnerDispatcher.CleanupRunners(_model.SetupNewHalfInning);
			foreach (Runner runner in _model.RunnerCollection.ActiveRunners.List())
			{
				runner.Reset();
			}
		}

		void StrikeOut()
		{
			StepIn();
			// Three strikes, no ball and no foul.
			Pitch(true);
			Pitch(true);
			Pitch(true);
			EndPlay();
		}

		LineupCard.BatterEntry Batter(Runner runner)
		{
			return (LineupCard.BatterEntry)runner.LineupEntry;
		}

		PitchingResults PitcherLine(TeamSide side)
		{
			return (side == TeamSide.Home ? _model.HomeLineupCard : _model.AwayLineupCard).GetCurrentPitcherEntry().PitchingResults;
		}

		// A fly dropped in foul ground, a runner on first: the foul is a dead ball, and the first baseman's missed catch
		// (BallGameModel.DispatchCatchFailed) sends nobody on. A batter sent on would stand on first at the reset and
		// leave nobody at the plate.
		[Fact]
		public void ADroppedFoulFlySendsNobodyOn()
		{
			PlaceRunner(0, eBaseType.ke_FirstBase);
			StepIn();
			_model.Baseball.Hit(new Vector3(8f, 25f, -8f), eHitType.FlyBall);
			// The foul is called before the missed catch.
			_model.DispatchFoulBall();
			int sent = 0;
			// Counted only from here, so only sends caused by the missed catch count.
			_model.OnRunToNextBase += (runner, inputDriven, steal) => ++sent;

			_model.DispatchCatchFailed(_model.FielderCollection.Get(eDefensePosition.ke_FirstBase), true, false);

			Assert.Equal(0, sent);
		}

		// A runner's time to a base two bases on (Runner.TimeToBase, which the throws, the tags and the runners' leads weigh)
		// runs the base paths leg by leg: from first, third is one leg further than second, not the diagonal from first.
		[Fact]
		public void ARunnersTimeToABaseTwoOnRunsTheBasePathsLegByLeg()
		{
			Runner runner = PlaceRunner(0, eBaseType.ke_FirstBase);
			float leg = (_bases[(int)eBaseType.ke_ThirdBase].GetXZPosition() - _bases[(int)eBaseType.ke_SecondBase].GetXZPosition()).magnitude;

			float further = runner.TimeToBase(_bases[(int)eBaseType.ke_ThirdBase]) - runner.TimeToBase(_bases[(int)eBaseType.ke_SecondBase]);

			// To 3 decimals, the time between second and third is one leg over the runner's speed,
			// e.g. 27.43 m at 7 m/s gives 3.919 s.
			Assert.Equal(leg / runner.BaserunningSpeed, further, 3);
		}

		[Fact]
		public void ThreeStrikesWithAFoulAtTwoStrikesAreAStrikeout()
		{
			Runner batter = StepIn();

			Pitch(true);
			Pitch(false);
			Pitch(true);
			// A foul at two strikes leaves the count at two strikes.
			_model.DispatchFoulBall();
			Assert.Equal(2u, _model.CurrentAtBat.Strikes);
			EndPlay();

			Pitch(true);

			Assert.Equal(AtBat.AtBatResult.StrikeOut, _model.CurrentAtBat.Result);
			Assert.Equal(1, _model.Outs);
			Assert.Equal(Runner.eActiveState.Retired, batter.ActiveState);
			EndPlay();
			// A strikeout is an at-bat for the batter and an out and a strikeout for the pitcher.
			Assert.Equal(1, Batter(batter).BattingResults.AtBats);
			Assert.Equal(1, Batter(batter).BattingResults.StrikeOuts);
			Assert.Equal(1, PitcherLine(TeamSide.Home).StrikeOuts);
			Assert.Equal(1, PitcherLine(TeamSide.Home).Outs);
			Assert.True(_model.RunnerCollection.ActiveRunners.Empty);
		}

		[Fact]
		public void FourBallsWalkTheBatterAndForceOnlyTheRunnersBehindHim()
		{
			// Runners are placed lead first, so the batting slots count back from the batter: 8,
			// then 7.
			Runner onThird = PlaceRunner(8, eBaseType.ke_ThirdBase);
			Runner onFirst = PlaceRunner(7, eBaseType.ke_FirstBase);
			Runner batter = StepIn();

			for (int pitch = 0; pitch < 4; ++pitch)
			{
				Pitch(false);
			}

			Assert.Equal(AtBat.AtBatResult.Walk, _model.CurrentAtBat.Result);
			Assert.Same(_bases[(int)eBaseType.ke_FirstBase], batter.TargetBase);
			Assert.Same(_bases[(int)eBaseType.ke_SecondBase], onFirst.TargetBase);
			// Second base is empty, so the runner on third is not forced.
			Assert.Null(onThird.TargetBase);

			TouchBase(batter);
			TouchBase(onFirst);
			EndPlay();
			Assert.True(batter.IsAtLocation(eBaseType.ke_FirstBase));
			Assert.True(onFirst.IsAtLocation(eBaseType.ke_SecondBase));
			Assert.True(onThird.IsAtLocation(eBaseType.ke_ThirdBase));
			Assert.Equal(1, Batter(batter).BattingResults.Walks);
			// A walk is not an at-bat.
			Assert.Equal(0, Batter(batter).BattingResults.AtBats);
			Assert.Equal(1, PitcherLine(TeamSide.Home).Walks);
			Assert.Equal(0, _score.GetTotalTeamRuns(TeamSide.Away));
		}

		[Fact]
		public void ABasesLoadedWalkForcesInARunBattedIn()
		{
			Runner onThird = PlaceRunner(8, eBaseType.ke_ThirdBase);
			PlaceRunner(7, eBaseType.ke_SecondBase);
			PlaceRunner(6, eBaseType.ke_FirstBase);
			Runner batter = StepIn();

			for (int pitch = 0; pitch < 4; ++pitch)
			{
				Pitch(false);
			}
			// Every runner, including the one from third, touches the base he was forced to.
			foreach (Runner runner in _model.RunnerCollection.ActiveRunners.List())
			{
				TouchBase(runner);
			}

			Assert.Equal(Runner.eActiveState.BattedIn, onThird.ActiveState);
			Assert.Equal(1, _score.GetTotalTeamRuns(TeamSide.Away));
			EndPlay();
			// The bases are still loaded after the run.
			Assert.Equal(3, _model.RunnerCollection.ActiveRunners.Count);
			Assert.Equal(1, Batter(batter).BattingResults.RunsBattedIn);
			Assert.Equal(1, Batter(onThird).BattingResults.Runs);
			Assert.Equal(1, PitcherLine(TeamSide.Home).Runs);
		}

		[Fact]
		public void ASingleWithARunnerOnSecondScoresHimIntoTheLineScoreAndTheBattingAndPitchingLines()
		{
			Runner onSecond = PlaceRunner(8, eBaseType.ke_SecondBase);
			Runner batter = StepIn();

			BallInPlay(batter, eHitType.LineDrive);
			RunToNextBase(onSecond);
			TouchBase(onSecond);
			RunToNextBase(onSecond);
			TouchBase(onSecond);
			Assert.Equal(0, _score.GetTotalTeamRuns(TeamSide.Away)); // the batter can still be forced out at first
			TouchBase(batter);
			// The run counts once the batter is safe at first.
			Assert.Equal(1, _score.GetTotalTeamRuns(TeamSide.Away));

			EndPlay();
			Assert.Equal(1, _score.GetDetailedTeamRuns(TeamSide.Away)[0]);
			Assert.Equal(1u, _score.GetTotalHits(TeamSide.Away));
			Assert.Equal(1, Batter(batter).BattingResults.AtBats);
			Assert.Equal(1, Batter(batter).BattingResults.Hits);
			Assert.Equal(1, Batter(batter).BattingResults.RunsBattedIn);
			Assert.Equal(1, Batter(onSecond).BattingResults.Runs);
			Assert.Equal(1, PitcherLine(TeamSide.Home).Hits);
			Assert.Equal(1, PitcherLine(TeamSide.Home).Runs);
			// No error on the play, so the run is earned.
			Assert.Equal(1, PitcherLine(TeamSide.Home).EarnedRuns);
			Assert.True(batter.IsAtLocation(eBaseType.ke_FirstBase));
		}

		[Fact]
		public void AFlyOutCaughtWithARunnerTaggingFromThirdIsASacrificeFly()
		{
			Runner onThird = PlaceRunner(8, eBaseType.ke_ThirdBase);
			Runner batter = StepIn();

			BallInPlay(batter, eHitType.FlyBall);
			// The out is recorded before the runner tags up and scores.
			_model.RecordOut(batter, eOutType.FlyOut);
			RunToNextBase(onThird);
			TouchBase(onThird);

			EndPlay();
			Assert.Equal(1, _score.GetTotalTeamRuns(TeamSide.Away));
			Assert.Equal(1, _model.Outs);
			// A sacrifice fly is not an at-bat but gives a run batted in.
			Assert.Equal(0, Batter(batter).BattingResults.AtBats);
			Assert.Equal(1, Batter(batter).BattingResults.RunsBattedIn);
			Assert.True(_model.RunnerCollection.ActiveRunners.Empty);
		}

		[Fact]
		public void AGroundBallTurnedIntoADoublePlayScoresTheRunnerFromThirdWithoutAnRbi()
		{
			Runner onThird = PlaceRunner(8, eBaseType.ke_ThirdBase);
			Runner onFirst = PlaceRunner(7, eBaseType.ke_FirstBase);
			Runner batter = StepIn();

			BallInPlay(batter, eHitType.FastGroundBall);
			RunToNextBase(onFirst);
			RunToNextBase(onThird);
			TouchBase(onThird);
			onFirst.OnOutAttempt(eBaseType.ke_SecondBase, eOutType.ForceOut);
			Assert.Equal(0, _score.GetTotalTeamRuns(TeamSide.Away)); // a force out at first can still end the inning
			// The second out is not the third, so the run from third stands.
			batter.OnOutAttempt(eBaseType.ke_FirstBase, eOutType.ForceOut);

			Assert.Equal(2, _model.Outs);
			Assert.Equal(1, _score.GetTotalTeamRuns(TeamSide.Away));
			EndPlay();
			Assert.True(_model.RunnerCollection.ActiveRunners.Empty);
			Assert.Equal(1, Batter(batter).BattingResults.AtBats);
			Assert.Equal(0, Batter(batter).BattingResults.Hits);
			// No run batted in on a double play.
			Assert.Equal(0, Batter(batter).BattingResults.RunsBattedIn);
			Assert.Equal(2, PitcherLine(TeamSide.Home).Outs);
		}

		[Fact]
		public void AForcedRunnerTaggedOutWhileTheBatterReachesFirstIsAFieldersChoice()
		{
			Runner onFirst = PlaceRunner(8, eBaseType.ke_FirstBase);
			Runner batter = StepIn();

			BallInPlay(batter, eHitType.SlowGroundBall);
			RunToNextBase(onFirst);
			TouchBase(batter);
			// A tag out at no base.
			onFirst.OnOutAttempt(eBaseType.ke_None, eOutType.TagOut);
			EndPlay();

			// A fielder's choice counts as an at-bat with no hit.
			Assert.Equal(1, Batter(batter).BattingResults.AtBats);
			Assert.Equal(0, Batter(batter).BattingResults.Hits);
			Assert.Equal(0u, _score.GetTotalHits(TeamSide.Away));
		}

		[Fact]
		public void ARunnerWhoTakesTheNextBaseOnAPitchNotHitStealsIt()
		{
			Runner onFirst = PlaceRunner(8, eBaseType.ke_FirstBase);
			StepIn();

			// The steal starts before the pitch, and the pitch is caught, not hit.
			_model.DispatchStealAttempt(eBaseType.ke_SecondBase, onFirst, false);
			Pitch(true);
			TouchBase(onFirst);
			EndPlay();

			Assert.Equal(1, Batter(onFirst).BattingResults.StolenBases);
		}

		[Fact]
		public void AFlyCaughtForTheThirdOutEndsThePlayWithTheRunnerOffHisBase()
		{
			// Two outs first, so the caught fly is the third.
			StrikeOut();
			StrikeOut();
			Runner onFirst = PlaceRunner(0, eBaseType.ke_FirstBase);
			Runner batter = StepIn();

			BallInPlay(batter, eHitType.LineDrive);
			RunToNextBase(onFirst);
			Assert.False(onFirst.IsReadyToEndPlay);
			_model.RecordOut(batter, eOutType.FlyOut);

			Assert.True(onFirst.IsReadyToEndPlay);
		}

		[Fact]
		public void AThirdOutMadeOnAForceOutCancelsTheRunAndTheSidesChange()
		{
			StrikeOut();
			StrikeOut();
			Runner onThird = PlaceRunner(1, eBaseType.ke_ThirdBase);
			Runner onFirst = PlaceRunner(0, eBaseType.ke_FirstBase);
			Runner batter = StepIn();

			BallInPlay(batter, eHitType.SlowGroundBall);
			RunToNextBase(onFirst);
			RunToNextBase(onThird);
			TouchBase(onThird);
			// The third out is a force, so the run of the runner who touched home does not count.
			onFirst.OnOutAttempt(eBaseType.ke_SecondBase, eOutType.ForceOut);

			Assert.True(_model.IsHalfInningOver());
			EndPlay();
			Assert.Equal(0, _score.GetTotalTeamRuns(TeamSide.Away));
			// The line score has the one inning, with no runs.
			Assert.Equal(new[] { 0 }, _score.GetDetailedTeamRuns(TeamSide.Away));
			Assert.True(_model.SetupNewHalfInning);
			Assert.Equal(0, _model.RunnerCollection.ActiveRunners.Count);

			_model.ChangeHalfInning();
			Assert.Equal(InningSide.Bottom, _model.InningSide);
			Assert.Equal(TeamSide.Home, _model.GetOffenseSide());
			Assert.Equal(0, _model.Outs);
		}

		[Fact]
		public void ATieAfterNineInningsGoesToExtrasAndAWalkOffWalkEndsTheGame()
		{
			// Inning counts from 0: 17 changes give the bottom of the ninth, and after two more
			// Inning is 9 in the tenth.
			for (int halfInning = 0; halfInning < 17; ++halfInning)
			{
				_model.ChangeHalfInning();
			}
			StrikeOut();
			StrikeOut();
			StrikeOut();
			// Tied 0-0 after nine, so the game goes on.
			Assert.Equal(BallGameModel.eGameOverType.GameIsNotOver, _model.GameOverType);

			_model.ChangeHalfInning();
			_model.ChangeHalfInning();
			Assert.Equal(9u, _model.Inning);
			// Bases loaded, so the walk forces in the home team's winning run in an extra inning.
			PlaceRunner(2, eBaseType.ke_ThirdBase);
			PlaceRunner(1, eBaseType.ke_SecondBase);
			PlaceRunner(0, eBaseType.ke_FirstBase);
			StepIn();
			for (int pitch = 0; pitch < 4; ++pitch)
			{
				Pitch(false);
			}
			foreach (Runner runner in _model.RunnerCollection.ActiveRunners.List())
			{
				TouchBase(runner);
			}

			Assert.Equal(BallGameModel.eGameOverType.NormalEnding, _model.GameOverType);
			Assert.Equal(1, _score.GetTotalTeamRuns(TeamSide.Home));
			Assert.Equal(1, PitcherLine(TeamSide.Home).Wins);
			Assert.Equal(1, PitcherLine(TeamSide.Away).Losses);
		}

		[Fact]
		public void AGrandSlamScoresFourAndATenRunLeadInTheBottomHalfEndsTheGame()
		{
			_model.ChangeHalfInning();
			for (int grandSlam = 0; grandSlam < 3; ++grandSlam)
			{
				int slot = _model.GetTeamBatterIndex(TeamSide.Home);
				// (slot + 8) % 9 is slot − 1 wrapped: slot 0 puts slots 8, 7 and 6 on third,
				// second and first.
				PlaceRunner((slot + 8) % 9, eBaseType.ke_ThirdBase);
				PlaceRunner((slot + 7) % 9, eBaseType.ke_SecondBase);
				PlaceRunner((slot + 6) % 9, eBaseType.ke_FirstBase);
				Runner batter = StepIn();
				BallInPlay(batter, eHitType.FlyBall);
				_model.DispatchHomeRun();
				if (grandSlam == 0)
				{
					Assert.Equal(4, _score.GetTotalTeamRuns(TeamSide.Home));
					Assert.Equal(4, _model.RunnerCollection.BattedInRunners.Count);
				}
				EndPlay();
				if (grandSlam == 0)
				{
					Assert.Equal(1, Batter(batter).BattingResults.Homeruns);
					Assert.Equal(4, Batter(batter).BattingResults.RunsBattedIn);
					Assert.Equal(BallGameModel.eGameOverType.GameIsNotOver, _model.GameOverType);
				}
			}

			// Three grand slams of 4 make 12; after two the lead is only 8, so the game went on.
			Assert.Equal(12, _score.GetTotalTeamRuns(TeamSide.Home));
			Assert.Equal(BallGameModel.eGameOverType.MercyEnding, _model.GameOverType);
			Assert.Equal(1, PitcherLine(TeamSide.Home).Wins);
			Assert.Equal(1, PitcherLine(TeamSide.Away).Losses);
		}

		[Fact]
		public void AFlyBallThatDropsSendsTheForcedRunnerWaitingOnTheCatchToTheNextBase()
		{
			Runner onFirst = PlaceRunner(8, eBaseType.ke_FirstBase);
			Runner batter = StepIn();

			BallInPlay(batter, eHitType.LineDrive);
			// The runner holds on first until the ball is caught or drops.
			onFirst.WaitForCatch();
			// The ball's flight reaches its first bounce, in the gap: the bounce detector finds it before anyone catches it
			_model.Baseball.BounceDetector.Execute(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, _model.Baseball.Trajectory.FirstBounceTime);

			// The drop forces him on to second.
			Assert.Equal(_bases[(int)eBaseType.ke_SecondBase], onFirst.TargetBase);
		}

		[Fact]
		public void ARunnerStandingOnHisBaseAfterAHitGoesOnOnlyWhenHeIsToReachTheNextBaseBeforeTheBall()
		{
			Runner batter = StepIn();
			BallInPlay(batter, eHitType.LineDrive);
			TouchBase(batter);
			Base secondBase = _bases[(int)eBaseType.ke_SecondBase];
			float now = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

			// the ball is to come to second base before him: he stays on first
			secondBase.MinAnticipatedBallArrivalTime = now;
			batter.DispatchStandingAtCurrentBase();
			Assert.Null(batter.TargetBase);

			// the ball is still far from second base: he goes on to it
			secondBase.MinAnticipatedBallArrivalTime = now + 10f;
			batter.DispatchStandingAtCurrentBase();
			Assert.Equal(secondBase, batter.TargetBase);
		}

		[Fact]
		public void TheHomePlateUmpireCallsTheStrikeoutAndTheFirstBaseUmpireCallsTheRunnerSafe()
		{
			// The umpires are indexed by their position's value.
			List<Umpire> umpires = _model.UmpireCollection.Cast<Umpire>().ToList();
			Runner batter = StepIn();
			Pitch(true);
			Pitch(true);
			Pitch(true);
			_model.SafeRunner(batter, eBaseType.ke_FirstBase);

			Assert.Equal(eUmpireCall.Out, umpires[(int)eUmpirePosition.HomePlate].NextCall);
			Assert.Equal(eUmpireCall.Safe, umpires[(int)eUmpirePosition.FirstBase].NextCall);
			// Each call goes only to the umpire of its base: second base has none.
			Assert.Equal(eUmpireCall.None, umpires[(int)eUmpirePosition.SecondBase].NextCall);
		}
	}
}
