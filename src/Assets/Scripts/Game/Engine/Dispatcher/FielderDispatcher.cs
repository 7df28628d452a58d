/*
 * Coordinates the defense during a play: when the ball is hit, a catch fails, the user switches
 * fielders or a throw reaches the wrong fielder, DispatchFieldersToCatchBall picks a ball catcher,
 * assigns base coverers and a backup, and resets every other fielder's catch. Each logic tick,
 * Execute refreshes anticipated catch times and, per base, whether the thrown ball or a run by the
 * ball holder gets there first, then publishes them through
 * BallGameModel.DispatchBasesBallArrivalTimes. Game-model and camera events send fielders to the
 * bench or their default spots, set steal and pickoff coverage, and raise or lower the pitcher.
 * The event subscriptions exist only while the local game is not a network observer, and
 * OnPlayReset re-checks this on every play in online games. A delayed hand-off of catch control
 * lives in _waitBeforeActivateFielder and is advanced by Execute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework.debug;
using GameFramework;

namespace Game
{
    public class FielderDispatcher : IDisposable
    {
		#region Constants

		/// <summary>
		/// Added to the pitcher's default height whenever the camera is not in fielding mode, so
		/// 0.0 becomes 0.25.
		/// </summary>
		private const float kPitcherFloatingHeightMeter = 0.25f; // meter

		/// <summary>
		/// SendFielderToFence stops a fielder this far short of the point where the ball leaves the
		/// field, measured along the line from the fielder.
		/// </summary>
		private const float kDistanceAwayFromFence = 2.0f; // meters

		/// <summary>
		/// Upper bound of the random start delay given to each fielder walking onto the field, so
		/// they do not all start at once.
		/// </summary>
		private const float kScriptedEventToFieldDelay = 1.5f; // seconds

		/// <summary>
		/// Upper bound of the random start delay for the walk back to the dugout.
		/// </summary>
		private const float kScriptedEventToBenchDelay = 0.5f; // seconds

		/// <summary>
		/// Base offsets for action indices; GetIndex adds a throw location's enum value to the
		/// covering-location offset.
		/// </summary>
		private const int kActionStartIndex_CoveringLocation = 2;
		private const int kActionStartIndex_CatchingBall = 0;
		private const int kActionStartIndex_Other = 1;
		/// <summary>
		/// Pairs a fielder with one of its actions; both values are set only through the
		/// constructor.
		/// </summary>
		public struct ActionInfo
		{
			public ActionInfo(Fielder fielder, FielderAction action)
			{
				this._fielder = fielder;
				this._action = action;
			}

			public Fielder Fielder
			{
				get { return _fielder; }
				private set { _fielder = value; }
			}

			public FielderAction Action
			{
				get { return _action; }
				private set { _action = value; }
			}

			private Fielder _fielder;
			private FielderAction _action;
		};

		/// <summary>
		/// CatchErrorAllowed stays true while _catchErrorCount is below this, so with 1 only the
		/// first failed catch of a play is allowed; OnPlayReset sets the count back to 0.
		/// </summary>
		private const int kMaxErrorCount = 1;

		/// <summary>
		/// Backing field of FocusedFielder; write it through the property so the change event is
		/// raised.
		/// </summary>
		private Fielder _focusedFielder;

		#endregion

		#region Private Members

		/// <summary>
		/// Indexed by defensive position: several methods use _fielders[(int)position] to reach a
		/// specific fielder.
		/// </summary>
		private FielderCollection _fielders;
		/// <summary>
		/// Also indexed by defensive position; entry 0 doubles as the reference height for the
		/// pitcher.
		/// </summary>
		private Transform[] _defaultFielderPositions;
		private int _catchErrorCount;
		private IExecute _executer;
		/// <summary>
		/// Pending TaskSequence that hands catch control over after a delay; setting it to null
		/// cancels the hand-off.
		/// </summary>
		private GameFramework.Task _waitBeforeActivateFielder;
		/// <summary>
		/// Keeps RegisterDelegates and UnregisterDelegates idempotent so handlers are never added
		/// twice or removed when absent.
		/// </summary>
		private bool _isRegistered;

		#endregion

		#region Public Methods

		public FielderDispatcher(IExecute executer, FielderCollection fielders, Transform[] defaultFielderPositions)
		{
			_fielders = fielders;
			_defaultFielderPositions = defaultFielderPositions;
			_catchErrorCount = 0;
			_executer = executer;

			// Subscribed unconditionally, unlike the handlers in RegisterDelegates, because
			// OnPlayReset is where an online game switches registration on or off.
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;

            if (!IsNetworkObserver)
            {
                RegisterDelegates();
            }
		}

        public bool IsNetworkObserver
        {
            get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
        }

        /// <summary>
        /// Determines whether or not a player waiting at a cutoff point would be discouraged from immediately throwing to that point instead of 
        /// throwing to the anticipated best catcher's position and then backing up. This is done by seeing if the cutoff point is further away than
        /// the anticipated best catcher's position which is what we use to determine if it would be faster to throw to position first then the cutoff
        /// player as opposed to throwing directly to the cutoff player.
        /// </summary>
        static bool IsCutoffCoverageNeededForCatchPosition(Vector3 position)
        {
            // Example: with CutoffDistance 30, a catch 32 meters from CutoffAnchor in XZ gives 32
            // > 31, so coverage is needed; at 31 exactly it is not.
            BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
            return VectorTools.DistanceBetween_XZ(model.CutoffAnchor, position) > (model.CutoffDistance + 1.0f);
        }

        /// <summary>
        /// Determines whether or not the specified fielder (at the specified catch position) needs to take a cutoff position.
        /// </summary>
        bool IsCutoffCoverageNeeded(Fielder nextCatcher, Vector3 catchPosition)
        {
            // An existing cutoff coverer ends the check: a second one is never requested.
            Fielder fielder = GetCoveringFielder(eThrowLocation.ke_Cutoff);
            if (fielder != null)
            {
                return false;
            }

            bool retVal = false;
            // With no designated catcher, cutoff coverage is always requested.
            if (nextCatcher == null)
            {
                retVal = true;
            }
            else if (nextCatcher.DefensivePosition >= eDefensePosition.ke_LeftField)
            {
                // Only catchers whose position comes at or after left field in the enum get the
                // distance test; every other catcher yields false.
                retVal = IsCutoffCoverageNeededForCatchPosition(catchPosition);
            }

            return retVal;
        }

        public Fielder AnticipatedBestCatcher
        {
            get
            {
                // Returns the lowest MinAnticipatedCatchTime, keeping the first fielder on ties.
                // Fielders not considered in UpdateMinAnticipatedCatchTimes hold +infinity, yet if
                // all are infinite the first fielder is still returned; null only for an empty
                // collection.
                Fielder baseCoverer = null;
                foreach (Fielder fielder in _fielders)
                {
                    if (baseCoverer == null || (fielder.Catch.MinAnticipatedCatchTime < baseCoverer.Catch.MinAnticipatedCatchTime))
                    {
                        baseCoverer = fielder;
                    }
                }

                return baseCoverer;
            }
        }

        public Fielder BestCatcher
        {
            get
            {
                // Unlike AnticipatedBestCatcher, fielders with no catch planned (CatchType None)
                // are skipped, so this returns null when nobody is set to catch.
                Fielder baseCoverer = null;
                foreach (Fielder fielder in _fielders)
                {
                    if (fielder.Catch.CatchType != eCatchType.None)
                    {
                        if (baseCoverer == null || (fielder.Catch.CatchTime < baseCoverer.Catch.CatchTime))
                        {
                            baseCoverer = fielder;
                        }
                    }
                }

                return baseCoverer;
            }
        }

        public float EarliestCatchTime
        {
            get
            {
                // +infinity signals that no fielder has a catch planned.
                float time = Single.PositiveInfinity;
                if (BestCatcher != null)
                {
                    time = BestCatcher.Catch.CatchTime;
                }

                return time;
            }
        }

		public Fielder FocusedFielder
		{
			get { return _focusedFielder; }
            private set
            {
                // Raises DispatchFocusedFielderChanged only on a real change, so repeated
                // assignments of the same fielder stay silent.
                if (_focusedFielder != value)
                {
                    _focusedFielder = value;
                    ManagerSingleton<BallGameModel>.Instance.DispatchFocusedFielderChanged(_focusedFielder);
                }
            }
		}

        public void ClearFocusedFielder()
        {
            FocusedFielder = null;
        }

        public bool CatchErrorAllowed
        {
            get { return (_catchErrorCount < kMaxErrorCount); }
        }

		private Baseball Baseball
		{
			get { return ManagerSingleton<BallGameModel>.Instance.Baseball; }
		}

		private Base[] Bases
		{
			get { return ManagerSingleton<BallGameModel>.Instance.Bases; }
		}

		public void Dispose()
		{
            // At teardown the model singleton may no longer be valid, so the unsubscription is
            // skipped in that case instead of touching it.
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            }

			UnregisterDelegates();
		}

		public void Init()
		{
			// Walks positions 0 to ke_Count-1, relying on the collection being indexed by
			// defensive position.
			for (int i = 0; i < (int)eDefensePosition.ke_Count; ++i)
				_fielders[i].Reset();
		}

		private void RegisterDelegates()
		{
			if (_isRegistered)
				return;

			_isRegistered = true;

			ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent += OnPickOffIntent;
			ManagerSingleton<BallGameModel>.Instance.OnOutroStarted += OnOutroStarted;
			ManagerSingleton<BallGameModel>.Instance.OnBetweenHalfInningStarted += OnBetweenHalfInningStarted;
			ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
			ManagerSingleton<BallGameModel>.Instance.OnStealAttempt += OnStealAttempt;
			ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
			_executer.OnLogic += Execute;
		}

		private void UnregisterDelegates()
		{
			if (!_isRegistered)
				return;

			_isRegistered = false;

			// Each manager is checked separately because either may be invalid at this point; the
			// executer is unsubscribed first since it is held directly.
			_executer.OnLogic -= Execute;

            if (ManagerSingleton<CameraManager>.IsValid())
            {
                ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
            }

            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnStealAttempt -= OnStealAttempt;
                ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
                ManagerSingleton<BallGameModel>.Instance.OnBetweenHalfInningStarted -= OnBetweenHalfInningStarted;
                ManagerSingleton<BallGameModel>.Instance.OnOutroStarted -= OnOutroStarted;
                ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent -= OnPickOffIntent;
            }
		}

		/// <summary>
		/// Runs on every logic tick. Arrival times are recomputed from up to three sources and
		/// dispatched once at the end only if any of them ran; the delayed control hand-off is
		/// advanced even while the ball is dead.
		/// </summary>
		private void Execute(float deltaTime)
		{
            BallGameModel gameModel = ManagerSingleton<BallGameModel>.Instance;
			if (!gameModel.IsBallDead)
			{
				bool basesBallArrivalTimesChanged = false;
                // While the ball is in flight, uncaught and not part of a pickoff, anticipated
                // catch times and anticipated base arrival times are rebuilt around whoever could
                // catch it soonest.
                if (Baseball.Trajectory != null && !Baseball.IsCaught && (!gameModel.PickOff))
				{
					UpdateMinAnticipatedCatchTimes();
					UpdateMinAnticipatedBasesBallArrivalTimes(AnticipatedBestCatcher);
					basesBallArrivalTimesChanged = true;
				}

				// A hit ball nobody has caught yet is measured against BestCatcher; a held ball is
				// measured from its owner, but only when ThrowIsPossible.
				if (BallHitAndNotCaught)
				{
					// if this is a missed catch
					if (FocusedFielder != null)
					{
						UpdateBasesBallArrivalTimesBeforeCatch(BestCatcher);
						basesBallArrivalTimesChanged = true;
					}
				}
				else if (Baseball.Owner != null && ThrowIsPossible())
				{
					UpdateBasesBallArrivalTimesOnCatch(Baseball.Owner);
					basesBallArrivalTimesChanged = true;
				}

				if (basesBallArrivalTimesChanged)
				{
					gameModel.DispatchBasesBallArrivalTimes();
				}
			}

			// UpdateTask returns null once the task succeeds, which clears the pending hand-off.
			_waitBeforeActivateFielder = UpdateTask(_waitBeforeActivateFielder, deltaTime);
		}

        private void UpdateMinAnticipatedCatchTimes()
        {
            // Candidates are all infielders when the focused fielder is an infielder, plus the
            // focused fielder, anyone with a current or next CatchBall action and anyone receiving
            // the next throw; all others get +infinity so they drop out of AnticipatedBestCatcher.
            foreach (Fielder fielder in _fielders)
            {
                if ((fielder.IsInfielder() && FocusedFielder != null && FocusedFielder.IsInfielder()) ||
                    (fielder == FocusedFielder ||
                    fielder.CurrentAction is CatchBall ||
                    fielder.NextAction is CatchBall ||
                     fielder.ReceiveNextThrow))
                {
                    float newCatchTime;
                    // Precedence reads as (CatchBall && Started) || ReceiveNextThrow: a committed
                    // catch or throw reception keeps its planned CatchTime instead of a fresh
                    // estimate.
                    if ((fielder.CurrentAction is CatchBall) &&
                        fielder.CurrentAction.Started ||
                        fielder.ReceiveNextThrow)
                    {
                        newCatchTime = fielder.Catch.CatchTime;
                    }
                    else
                    {
                        // A fresh estimate can only lower the time: Min with the planned CatchTime
                        // means an estimate of 3.1 against a plan of 2.8 keeps 2.8.
                        CatchInfo info = new CatchInfo();
                        CatchCalculator.UpdateMinAnticipatedCatch(info, fielder, Baseball);
                        newCatchTime = Mathf.Min(fielder.Catch.CatchTime, info.MinAnticipatedCatchTime);
                    }
                    fielder.Catch.SetMinAnticipatedCatchTimeFrom(newCatchTime);
                }
                else
                {
                    fielder.Catch.SetMinAnticipatedCatchTimeFrom(Single.PositiveInfinity);
                }
            }
        }

        /// <summary>
        /// Runs the task for one tick; any status other than Succeeded keeps it so it runs again
        /// next tick.
        /// </summary>
        private GameFramework.Task UpdateTask(GameFramework.Task task, float deltaTime)
        {
            if (task != null)
            {
                GameFramework.Task.Status status = task.Execute(deltaTime);
                if (status == GameFramework.Task.Status.Succeeded)
                {
                    task = null;
                }
            }

            return task;
        }

		public void SwitchFocusedFielder()
		{
			// Without a trajectory there is no ball to chase, so the request is ignored; otherwise
			// catchers are re-chosen with no control delay.
			if (Baseball.Trajectory != null)
			{
				DispatchFieldersToCatchBall(eFielderDispatchType.ManualSwap, 0.0f);
			}
		}

		private bool BallHitAndNotCaught
		{
			// CatchCount 0 means no catch has happened since the hit.
			get { return Baseball.IsHit && Baseball.CatchCount == 0; }
		}

		/// <summary>
		/// Returns the earliest catch time that is at least 'time'
		/// </summary>
		public float GetNextCatchTime(float time)
		{
			// Example: catch times 2, 5 and +infinity with time 3 give 5; with time 6 the result
			// is +infinity. A time equal to the argument counts.
			float nextTime = float.PositiveInfinity;
			foreach (Fielder fielder in _fielders)
			{
				if (fielder.Catch.CatchTime >= time && fielder.Catch.CatchTime < nextTime)
				{
					nextTime = fielder.Catch.CatchTime;
				}
			}
			return nextTime;
		}

		public float GetMinAnticipatedNextCatchTime(float time)
		{
			float nextTime = float.PositiveInfinity;
			foreach (Fielder fielder in _fielders)
			{
				// Same search as GetNextCatchTime but over the anticipated times kept by
				// UpdateMinAnticipatedCatchTimes.
				if (fielder.Catch.MinAnticipatedCatchTime >= time && fielder.Catch.MinAnticipatedCatchTime < nextTime)
				{
					nextTime = fielder.Catch.MinAnticipatedCatchTime;
				}
			}
			return nextTime;
		}

        public void OnFielderTouchedCoveredBase(Fielder fielder)
        {
            // A force out is only tried by a fielder holding the ball while play is live and the
            // half inning still needs outs.
            if (fielder.HasBall && !ManagerSingleton<BallGameModel>.Instance.IsBallDead && !ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
            {
                // process for outs here
                ProcessForcedOut(fielder.LocationTypeToCover.GetBase());
            }
        }

        public void OnFielderLeftCoveringRadius(Fielder fielder)
        {
            eThrowLocation baseLocation = fielder.LocationTypeToCover;
            // Only infielders with no assignment are considered, because onlyAvailableFielders is
            // true.
            Fielder coverer = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FindBestCoverer(baseLocation, true);
            // every infielder may already be busy: the base then stays uncovered
            if (coverer != null)
                coverer.CoverLocation(baseLocation);
        }

		public bool OnBallThrown(Fielder receiver, eThrowLocation locationType, float catchTime)
		{
			// Outside the Play state the throw is ignored and reported as not received.
			if (ManagerSingleton<BallGameModel>.Instance.State != eBallGameState.Play)
				return false;

            // The thrower loses focus; a receiver who misses the throw is therefore not the
            // focused fielder, which DispatchFieldersToCatchBall relies on.
            ClearFocusedFielder();

			ThrowLocation throwLocation = ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(locationType);

			// The receiver only takes the throw if he covers that exact location and the
			// location's coverage has begun by the catch time.
			if (receiver.LocationTypeToCover == locationType && throwLocation.CoverageStartTime <= catchTime)
			{
				Log.Trace("[" + receiver + "] will receive throw!");
				receiver.ReceiveThrow(catchTime);
				return true;
			}

			Log.Trace("[" + receiver + "]will not receive the throw!");
            // wrong-coverer-handling: re-dispatch any fielders who are able to catch this ball.
			float delay = catchTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			DispatchFieldersToCatchBall(eFielderDispatchType.BadThrow, delay);
			return false;
		}

        /// <summary>
        /// Finds the best available fielder (infielder only) to cover the specified location.
        /// </summary>
		public Fielder FindBestCoverer(eThrowLocation locationType, bool onlyAvailableFielders)
		{
			// Run time is measured from when each fielder's current action can be interrupted; the
			// smallest wins and ties keep the earlier fielder. Returns null when no infielder
			// qualifies.
			float minRunTime = float.PositiveInfinity;
			Fielder bestFielder = null;

			ThrowLocation throwLocation = ManagerSingleton<BallGameModel>.Instance.GetThrowLocation(locationType);

			foreach (Fielder fielder in _fielders)
			{
				// Infield fielders only
				if (!fielder.IsFocused && fielder.IsInfielder())
				{
					// With onlyAvailableFielders false, fielders already covering a location
					// compete too.
					if (fielder.LocationTypeToCover == eThrowLocation.ke_None || !onlyAvailableFielders)
					{
						float runTime = GetRunTimeAtLocation(fielder, throwLocation, fielder.CurrentAction.InterruptableTime);
						if (runTime < minRunTime)
						{
							minRunTime = runTime;
							bestFielder = fielder;
						}
					}
				}
			}
			return bestFielder;
		}

		public bool IsLocationCovered(eThrowLocation locationType)
		{
            return GetCoveringFielder(locationType) != null;
		}

		private Fielder GetFielder(eDefensePosition position)
		{
			// Direct index by enum value, matching the collection's position order.
			return _fielders[(int)position];
		}

        private void CoverRemainingBasesOnSteal()
        {
            // Pushup fielders who aren't covering a base to cover the base the runner is heading to
            for (eBaseType baseType = eBaseType.ke_FirstBase; baseType <= eBaseType.ke_ThirdBase; ++baseType)
            {
                // A base counts as covered if any fielder is assigned to its throw location;
                // uncovered ones get the fixed steal coverer from GetCoverFielderOnSteal.
                bool baseIsCovered = _fielders.Exists(f => f.LocationTypeToCover == BaseTypeExtenstion.GetThrowLocation(baseType));
                if (!baseIsCovered)
                {
                    Fielder coverFielder = GetCoverFielderOnSteal(baseType);
                    coverFielder.CoverLocation(BaseTypeExtenstion.GetThrowLocation(baseType));
                }
            }
        }

		public void OnBallCaught(Fielder fielder, CatchInfo catchInfo)
		{
            // The catch is complete, so any pending delayed control hand-off is dropped.
            _waitBeforeActivateFielder = null;

            // Make sure our focused fielder is appropriately set
            FocusedFielder = fielder;

            // A fielder who caught a pitchout is moved on to covering home plate.
            if (fielder.LocationTypeToCover == eThrowLocation.ke_PitchOut)
            {
                fielder.CoverLocation(eThrowLocation.ke_HomePlate);
            }

            // Outs, steal coverage and arrival times are only processed when the ball can still be
            // thrown to make a play.
            if (ThrowIsPossible())
            {
                // we need to cover any remaining bases if there is an ongoing steal or hit ball
                if (ManagerSingleton<BallGameModel>.Instance.StealAttemptOngoing && !ManagerSingleton<BallGameModel>.Instance.WasBallHit)
                {
                    CoverRemainingBasesOnSteal();
                }

                DetectOutsOnBallCaught();
                UpdateBasesBallArrivalTimesOnCatch(fielder);
                ManagerSingleton<BallGameModel>.Instance.DispatchBasesBallArrivalTimes();
            }
		}

        /// <summary>
        /// False whenever the ball owner is mid pickoff throw; otherwise true after a hit, during a
        /// pickoff play, or during a steal once the pitch is caught.
        /// </summary>
        public bool ThrowIsPossible()
        {
            BallGameModel gameModel = ManagerSingleton<BallGameModel>.Instance;
            Fielder fielder = Baseball.Owner;

            bool pickingOffRunner = (fielder != null &&
                                     fielder.Throw != null &&
                                     fielder.Throw.Type == eThrowType.PickOff);

            return (!pickingOffRunner && (gameModel.WasBallHit || gameModel.DuringPickOffPlay ||
                   (gameModel.StealAttemptOngoing && gameModel.WasPitchCaught)));
        }

        private void DetectOutsOnBallCaught()
        {
			// Only in fielding mode with a live ball; the owner is assumed to be the fielder who
			// just caught it.
			if (ManagerSingleton<BallGameModel>.Instance.FieldingMode && !ManagerSingleton<BallGameModel>.Instance.IsBallDead)
			{
				Fielder fielder = Baseball.Owner;
				bool touchedCoveredBase = fielder.IsTouchingCoveredLocation && fielder.LocationTypeToCover.IsBase();

                BallGameModel gameModel = ManagerSingleton<BallGameModel>.Instance;
                // The fly out is charged to the last active runner unless an infield fly was
                // called.
                if (gameModel.IsFlyOutPossible && !gameModel.InfieldFlyCalled)
                {
                    gameModel.RecordOut(gameModel.RunnerCollection.ActiveRunners.Last(), eOutType.FlyOut);
                }

				// The fly out above may have ended the half inning, so the force check is repeated
				// only if it is still open.
				if (!ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
				{
					if (touchedCoveredBase && fielder.LocationTypeToCover.IsBase())
                    {
                        ProcessForcedOut(fielder.LocationTypeToCover.GetBase());
					}
				}
			}
        }

		private static void ProcessForcedOut(eBaseType baseType)
		{
			// Runners are visited in collection order. The first runner forced to this base
			// without being awarded it gets the force-out attempt and the loop ends there; runners
			// standing safely on that base before that point are confirmed safe.
			foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
			{
				if (runner.ForcedBaseType == baseType)
				{
					if ((runner.AwardedBaseType == eBaseType.ke_None) || (runner.ForcedBaseType != runner.AwardedBaseType))
					{
						runner.OnOutAttempt(baseType, eOutType.ForceOut);
						break;
					}
				}
				else if ((runner.CurrentBase.BaseType == baseType) && (runner.IsSafeAtCurrentBase))
				{
					ManagerSingleton<BallGameModel>.Instance.SafeRunner(runner, baseType);
				}
			}
		}

		public static bool AnyBaseOccupied()
		{
			// True as soon as any active runner started on a base other than home plate.
			bool anyBase = false;
			foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
			{
				Base startBase = runner.StartBase;
				if ((startBase != null) && (startBase.Type != eThrowLocation.ke_HomePlate))
				{
					anyBase = true;
					break;
				}
			}

			return anyBase;
		}

        public Fielder GetCoveringFielder(eThrowLocation locationType)
        {
			// If several fielders share a location, the first in collection order is returned;
			// null when nobody covers it.
			List<Fielder> result = _fielders.FindAll(f => f.LocationTypeToCover == locationType);
			if (result.Count > 0)
                return result[0];
            else
                return null;
        }
  
		#endregion

		#region Ball Thrown

		private static int GetIndex(eThrowLocation location)
		{
			// Example: a location whose enum value is 1 maps to index 3.
			return kActionStartIndex_CoveringLocation + (int)location;
		}

		private static bool IsLocationValid(eThrowLocation location)
		{
			// Relies on the enum order: first base through home plate inclusive.
			return (location >= eThrowLocation.ke_FirstBase && location <= eThrowLocation.ke_HomePlate);
		}

		#endregion
  
		#region Execution

		private void OnStealAttempt(eBaseType stolenBase, Runner runner)
		{
			// A steal of home plate assigns no coverer here.
			if (stolenBase != eBaseType.ke_HomePlate)
			{
				Fielder stealFielder = GetCoverFielderOnSteal(stolenBase);
				stealFielder.CoverLocation(stolenBase.GetThrowLocation());
			}
		}

		private Fielder GetCoverFielderOnSteal(eBaseType baseType)
		{
			// Second base is covered by the second baseman against a right-handed batter and by
			// the shortstop otherwise; the other bases map to their own position.
			bool battingRightHanded = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded;
			eDefensePosition coverPosition;
			switch(baseType)
			{
			case eBaseType.ke_FirstBase:
				coverPosition = eDefensePosition.ke_FirstBase;
				break;
			case eBaseType.ke_SecondBase:
				coverPosition = battingRightHanded ? eDefensePosition.ke_SecondBase : eDefensePosition.ke_Shortstop;
				break;
			case eBaseType.ke_ThirdBase:
				coverPosition = eDefensePosition.ke_ThirdBase;
				break;
			case eBaseType.ke_HomePlate:
				coverPosition = eDefensePosition.ke_Catcher;
				break;
			default:
				coverPosition = eDefensePosition.ke_None;
				break;
			}
			return _fielders.Get(coverPosition);
		}

		private Fielder GetCoverFielderOnPickOff(eThrowLocation locationType)
		{
			Fielder pickOffFielder;
			// A pitchout goes to the catcher; pickoffs to a base use the same fielder as a steal
			// of that base.
			if (locationType == eThrowLocation.ke_PitchOut)
				pickOffFielder = _fielders.Get(eDefensePosition.ke_Catcher);
			else
				pickOffFielder = GetCoverFielderOnSteal(locationType.GetBase());
			return pickOffFielder;
		}

		private void OnIntroStarted()
		{
			ScriptedEventToField();
		}

		private void OnOutroStarted()
		{
			ScriptedEventToBench();
		}

		private void OnBetweenHalfInningStarted()
		{
			ScriptedEventToBench();
		}

		private void TeleportFieldersToBench()
		{
			foreach (Fielder fielder in _fielders)
			{
                // Instant move, unlike ScriptedEventToBench which walks fielders there.
                fielder.transform.position = ManagerSingleton<BallGameModel>.Instance.Dugouts[fielder.TeamSide];
			}
		}

		private void ScriptedEventToField()
		{
            ClearFocusedFielder();

			foreach (Fielder fielder in _fielders)
			{
				eDefensePosition defensivePosition = fielder.DefensivePosition;
				Vector3 defaultFielderPosition = _defaultFielderPositions[(int)defensivePosition].position;
				Vector3 fieldPosition = defaultFielderPosition.ToVector2XZ();
				// Each fielder gets a random start delay scaled by kScriptedEventToFieldDelay, so
				// the team walks out staggered.
				ScriptedEvent scriptedEvent = new ScriptedEvent(fielder, fieldPosition, ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat() * kScriptedEventToFieldDelay);
				fielder.Goto(scriptedEvent);
			}
		}

		private void ScriptedEventToBench()
		{
            ClearFocusedFielder();

			foreach (Fielder fielder in _fielders)
			{
				Vector3 dugoutPosition = ManagerSingleton<BallGameModel>.Instance.Dugouts[fielder.TeamSide];
				Vector3 outPosition = dugoutPosition.ToVector2XZ();
				// Same staggering as ScriptedEventToField, with the shorter bench delay.
				ScriptedEvent scriptedEvent = new ScriptedEvent(fielder, outPosition, ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat() * kScriptedEventToBenchDelay);
				fielder.Goto(scriptedEvent);
			}
		}

		private void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			// A new half inning resets every fielder and sends them to the bench first; the
			// teleport to default positions below then places them on the field.
			if (newHalfInning)
			{
                var model = ManagerSingleton<BallGameModel>.Instance;
				SetTeam(ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup(), model.DefenseUniform);
			}

            ClearFocusedFielder();
			_catchErrorCount = 0;
			_waitBeforeActivateFielder = null;

			// Fielders are placed before the pitcher's height is set, since that height change
			// reads the pitcher's current position.
			TeleportFieldersToDefaultPosition();
			ModifyPitcherElevationDependingOnViewMode(false);

            // Registration is re-evaluated each play because the observer role can change;
            // observers stop reacting to play events and to the logic tick.
            if (MultiplayerManager.IsOnlineGame)
            {
                if (IsNetworkObserver)
                {
                    UnregisterDelegates();
                }
                else
                {
                    RegisterDelegates();
                }
            }
		}

		private void OnPickOffIntent()
		{
			// The pitcher's planned throw decides whether the plate coverage is a pitchout or a
			// normal home plate cover.
			Fielder pitcher = _fielders.Get(eDefensePosition.ke_Pitcher);
			eThrowLocation pitchOutLocation = pitcher.Throw.LocationType;
            // PickOff to...
			for (eThrowLocation pickOff = eThrowLocation.ke_FirstBase; pickOff <= eThrowLocation.ke_ThirdBase; ++pickOff)
			{
				Fielder pickoffFielder = GetCoverFielderOnPickOff(pickOff);
				pickoffFielder.CoverLocation(pickOff);
			}

            // Pitchout Throw
			eThrowLocation locationType = (pitchOutLocation == eThrowLocation.ke_PitchOut) ? eThrowLocation.ke_PitchOut : eThrowLocation.ke_HomePlate;
			Fielder pitchOutFielder = GetCoverFielderOnPickOff(locationType);
            pitchOutFielder.CoverLocation(locationType);
		}

        private void TeleportAndRotateFielderTowardHomePlate(Fielder fielder, Vector3 position)
        {
            fielder.transform.position = position;
            // The fielder is turned toward Bases[3] in the XZ plane, using his new position.
            Vector3 directionToHomePlate = Bases[3].GetPosition() - fielder.GetPosition();
            fielder.FaceDirection_XZ(directionToHomePlate);
        }

		private void TeleportFieldersToDefaultPosition()
		{
            // Observers do not move fielders locally.
            if (MultiplayerManager.IsOnlineGame && IsNetworkObserver)
            {
                return;
            }

            // Runner occupancy and batter handedness choose between each infielder's default spot
            // and the spot used with a runner on.
            bool battingRightHanded = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded;
            ListExtension.Filter<Runner> filter = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;
            bool firstBaseOccupied = filter.Exists(r => r.IsAtLocation(eBaseType.ke_FirstBase));
            bool secondBaseOccupied = filter.Exists(r => r.IsAtLocation(eBaseType.ke_SecondBase));
            bool thirdBaseOccupied = filter.Exists(r => r.IsAtLocation(eBaseType.ke_ThirdBase));

            foreach (Fielder fielder in _fielders)
			{
				eDefensePosition defensivePosition = fielder.DefensivePosition;
				Vector3 position = _defaultFielderPositions[(int)defensivePosition].position;

                // Switch out positions that we want to based on whether or not there is a runner at some base.
                switch (defensivePosition)
                {
                    case eDefensePosition.ke_FirstBase:
                        if (firstBaseOccupied)
                        {
                            position = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensivePosition).position;
                        }
                        break;

                    case eDefensePosition.ke_SecondBase:
                        if (secondBaseOccupied && battingRightHanded)
                        {
                            position = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensivePosition).position;
                        }
                        break;

                    case eDefensePosition.ke_Shortstop:
                        if (secondBaseOccupied && !battingRightHanded)
                        {
                            position = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensivePosition).position;
                        }
                        break;

                    case eDefensePosition.ke_ThirdBase:
                        if (thirdBaseOccupied)
                        {
                            position = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensivePosition).position;
                        }
                        break;
                }

                TeleportAndRotateFielderTowardHomePlate(fielder, position);

                // Re-align pitcher to its starting point - this keeps position correct in the case of a wild pitch, etc.
                if (defensivePosition == eDefensePosition.ke_Pitcher && ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Started)
                {
                    // Only once the at bat has started is the pitcher snapped back to the pitcher
                    // controller's position, overriding the default transform.
                    fielder.SetPosition_XZ(fielder.PitcherController.PitcherPosition.ToVector3XZ());
                }
			}
		}

        /// <summary>
        /// Focus and the catch action start at once; only the control request waits for
        /// controlDelay, run later by Execute through _waitBeforeActivateFielder.
        /// </summary>
        private void ActivateBallCatcher(Fielder ballCatcher, CatchInfo catchInfo, float controlDelay, float reactionDelay)
        {
            FocusedFielder = ballCatcher;
            CatchBall(ballCatcher, catchInfo, false, reactionDelay);

            if (controlDelay <= 0.0f)
            {
                ActivateBallCatcherInternal(ballCatcher, catchInfo);
            }
            else
            {
                // The timer runs first and the delegate fires when it finishes; replacing or
                // clearing _waitBeforeActivateFielder before then cancels the request.
                GameFramework.Task[] sequenceArray =
                   { new TimerTask(controlDelay, false),
                    new DelegateTask(() =>
                        {
                            ActivateBallCatcherInternal(ballCatcher, catchInfo);
                        })
                   };

                _waitBeforeActivateFielder = new TaskSequence(sequenceArray);
            }
        }

        private void ActivateBallCatcherInternal(Fielder catcher, CatchInfo catchInfo)
        {
            catcher.FielderController.RequestCatchAtTime(Baseball.Trajectory, catchInfo);
        }

		public void OnBallHit(eHitType hitType)
		{
			// The catcher stops waiting for the pitch before fielders are dispatched after the
			// camera's batting-to-fielding delay.
			_fielders.Get(eDefensePosition.ke_Catcher).CancelPitchCatch();
			DispatchFieldersToCatchBall(eFielderDispatchType.Hit, ManagerSingleton<CameraManager>.Instance.CameraConstants.BattingToFieldingDelay);
		}

        public void OnCatchFailed()
        {
            // Counted before re-dispatching, so CatchErrorAllowed turns false after the first
            // failure.
            _catchErrorCount++;
			DispatchFieldersToCatchBall(eFielderDispatchType.FailedCatch, 0.0f);
        }

		private void DispatchFieldersToCatchBall(eFielderDispatchType dispatchType, float controlDelay)
		{
            // Cancels any pending hand-off from an earlier dispatch.
            _waitBeforeActivateFielder = null;

			bool userTeam = FielderController.GetControlType() == eFielderControlType.Manual;
			float gracePeriod = FielderDispatchTypeExt.GetCatchGracePeriod(dispatchType, userTeam, false);
			float reactionDelay = FielderDispatchTypeExt.GetCatchReactionDelay(dispatchType, userTeam, false);
			// Catches are searched far enough ahead to cover the longest of the three delays;
			// example: grace 0.2, reaction 0.3 and control 1.0 give 1.0.
			float lookAheadTime = Mathf.Max(new float[] {gracePeriod, reactionDelay, controlDelay});

			// A copy of every fielder; catch indices returned by CatchCalculator refer to this
			// list.
			List<Fielder> available = _fielders.FindAll(f => true);
			Fielder winningCatcher = null;
			CatchInfo catchInfo = null;

			// a throw's receiver who misses it is not the focused fielder (the throw cleared him): the best catcher goes
			if (FielderDispatchTypeExt.AllowActiveFielderChange(dispatchType, userTeam) || FocusedFielder == null)
			{
				List<CatchInfo> availableCatches = CatchCalculator.GenerateCatches(available, Baseball, false, false, lookAheadTime);
				int index = CatchCalculator.FindBestCatcher(available, availableCatches, Baseball);
				if (index >= 0)
				{
					catchInfo = availableCatches[index];
					winningCatcher = available[index];
				}
			}
			else
			{
				winningCatcher = FocusedFielder;
				catchInfo = CatchCalculator.GenerateCatch(winningCatcher, Baseball, false, winningCatcher.GetFieldingSpeed(false), lookAheadTime);
			}

			var availableFielders = new List<Fielder>(available);
			var coverers = new List<Fielder>();

            // activate ball catcher
            if (winningCatcher == null)
            {
                // With no reachable catch, the fielder nearest to where the ball leaves the field
                // is used and catchInfo stays null, so CatchBall sends him toward the fence.
                List<Fielder> fenceCatchers = OrderFieldersToFence(availableFielders);
                winningCatcher = fenceCatchers[0];
            }

            // Bases that already have a coverer keep him; only empty ones get a new assignment,
            // chosen around the winning catcher.
            Fielder firstBaseOccupant = AssignBaseCoverer(eThrowLocation.ke_FirstBase, winningCatcher, dispatchType);
            Fielder secondBaseOccupant = AssignBaseCoverer(eThrowLocation.ke_SecondBase, winningCatcher, dispatchType);
            Fielder thirdBaseOccupant = AssignBaseCoverer(eThrowLocation.ke_ThirdBase, winningCatcher, dispatchType);
            Fielder homePlateOccupant = AssignBaseCoverer(eThrowLocation.ke_HomePlate, winningCatcher, dispatchType);

            coverers.Add(firstBaseOccupant);
            coverers.Add(secondBaseOccupant);
            coverers.Add(thirdBaseOccupant);
            coverers.Add(homePlateOccupant);

            // Remove all bases occupants from the list of available fielders
            availableFielders.RemoveAll(f => coverers.Contains(f));

            // Remove our ball catcher from the list of available fielders
            availableFielders.Remove(winningCatcher);

            ActivateBallCatcher(winningCatcher, catchInfo, controlDelay, reactionDelay);

            // send out a backup fielder
            Fielder backupCatcher = SendBackupCatchBall(dispatchType, userTeam, winningCatcher, availableFielders);

            // cancel any remaining catches
            foreach (Fielder fielder in _fielders)
            {
                // Everyone except the catcher and any backup drops their catch; when no backup is
                // sent, backupCatcher is null and nobody else is spared.
                if (fielder != winningCatcher && fielder != backupCatcher)
                {
                    fielder.ResetCatch();
                }
            }

            // The new assignments change catch times, so anticipated and planned arrival times are
            // rebuilt and published right away instead of waiting for Execute.
            UpdateMinAnticipatedCatchTimes();
            UpdateMinAnticipatedBasesBallArrivalTimes(AnticipatedBestCatcher);
            UpdateBasesBallArrivalTimesBeforeCatch(winningCatcher);
            ManagerSingleton<BallGameModel>.Instance.DispatchBasesBallArrivalTimes();

		}

        private List<Fielder> OrderFieldersToFence(List<Fielder> availableFielders)
        {
            // The reference point is where the trajectory leaves the field; fielders are ordered
            // by squared XZ distance to it, nearest first.
            Vector2 fenceLocation = Baseball.Trajectory.GetPosition(Baseball.Trajectory.OutsideTime).ToVector2XZ();

            List<Pair<Fielder, float>> fieldersToLocations = new List<Pair<Fielder, float>>();
            foreach (Fielder fielder in availableFielders)
            {
                fieldersToLocations.Add(new Pair<Fielder, float>(fielder, (fielder.GetPosition().ToVector2XZ() - fenceLocation).sqrMagnitude));
            }

            fieldersToLocations.Sort(((Pair<Fielder, float> f1, Pair<Fielder, float> f2) => f1.Second.CompareTo(f2.Second)));
            List<Fielder> result = new List<Fielder>();
            fieldersToLocations.ForEach(p => result.Add(p.First));
            return result;
        }

        private void PrintCatchInfo(Fielder fielder)
        {
            Debug.Log(Enum.GetName(typeof(eDefensePosition), fielder.DefensivePosition) + "  " + Enum.GetName(typeof(eCatchType), fielder.Catch.CatchType) + " " + fielder.Catch.CatchTime);
        }

        private void OnBallDead(eDeadBallType deadBallType)
        {
            // Only hit-by-pitch and foul balls need fielder changes; other dead-ball types are
            // ignored here.
            switch (deadBallType)
            {
                case eDeadBallType.HitByPitch:
                    {
                        OnHitByPitch();
                    }
                    break;

                case eDeadBallType.Foul:
                    for (int i = 0; i < (int)eDefensePosition.ke_Count; ++i)
                    {
                        Fielder fielder = _fielders[i];
                        // On a foul every fielder goes idle except a focused fielder under user
                        // control, whose movement is left alone.
                        if (fielder == _focusedFielder)
                        {
                            if (_focusedFielder.FielderController.AiMode)
                            {
                                fielder.ForceIdle();
                            }
                        }
                        else
                        {
                            fielder.ForceIdle();
                        }
                    }
                    break;
            }
        }

        void OnHitByPitch()
        {
            _fielders.Get(eDefensePosition.ke_Catcher).CancelPitchCatch();
        }

        private void UpdateMinAnticipatedBasesBallArrivalTimes(Fielder anticipatedBestCatcher)
        {
            // The ball's position is sampled at the anticipated catch time, but never before the
            // trajectory starts; example: start 2.0 and anticipated catch 4.5 sample at 4.5.
            float baseballPositionTimeHint = Mathf.Max(Baseball.Trajectory.StartTime, anticipatedBestCatcher.Catch.MinAnticipatedCatchTime);
            Vector2 baseballPosition = Baseball.Trajectory.GetPosition(baseballPositionTimeHint).ToVector2XZ();

            // for each base...
            for (uint i = 0; i < 4; ++i)
            {
                Base currentBase = Bases[i];
                // Only the anticipated arrival time of each base is written here; the planned
                // arrival time is left unchanged.
                UpdateBallArrivalOnBase(anticipatedBestCatcher, baseballPosition, baseballPositionTimeHint, currentBase, false, true);
            }
        }

        private void UpdateBasesBallArrivalTimesBeforeCatch(Fielder catcher)
        {
            // With no catcher, every base is marked as unreachable by throw at +infinity.
            if (catcher != null)
            {
                // for each base...
                Vector2 catchPosition = Baseball.Trajectory.GetPosition(catcher.Catch.CatchTime).ToVector2XZ();
                for (uint i = 0; i < 4; ++i)
                {
                    Base currentBase = Bases[i];
                    // we are throwing to the covering fielder of this base
                    Fielder coverer = GetCoveringFielder(currentBase.Type);
                    // The base the catcher covers himself is skipped, keeping its previous values.
                    if (coverer != catcher)
                    {
#pragma warning disable 0618
                        UpdateBallArrivalOnBase(catcher, catchPosition, catcher.Catch.CatchInterruptionTime, currentBase, true, false);
#pragma warning restore 0618
                    }
                }
            }
            else
            {
                for (uint i = 0; i < 4; ++i)
                {
                    Base currentBase = Bases[i];
                    currentBase.BallArrivalType = Base.eBallArrivalType.Throw;
                    currentBase.BallArrivalTime = Single.PositiveInfinity;
                }
            }
        }

        private void UpdateBasesBallArrivalTimesOnCatch(Fielder catcher)
        {
            // The ball is already held, so throwing can start now, or when the still-running
            // CatchBall action becomes interruptible.
            float catchEndTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            if (catcher.CurrentAction is CatchBall)
            {
                catchEndTime = catcher.CurrentAction.InterruptableTime;
            }
            // for each base...
            for (uint i = 0; i < 4; ++i)
            {
                Base currentBase = Bases[i];
                UpdateBallArrivalOnBase(catcher, catcher.GetXZPosition(), catchEndTime, currentBase, true, true);
            }
        }

        /// <summary>
        /// Compares the catcher running the ball to the base against throwing it there and stores
        /// the earlier; example: run 6.0 and throw 5.0 give Throw at 5.0, while run 4.0 gives Run
        /// at 4.0. Equal times choose Run.
        /// </summary>
        private void UpdateBallArrivalOnBase(Fielder catcher, Vector2 catchPosition, float catchEndTime, Base currentBase, bool updateArrivalTime, bool updateAnticipatinoTime)
        {
            // when can the runner get there
            float runTime = GetRunTimeAtLocation(catcher, currentBase, catchEndTime);

            // when can we get the ball there
            float throwTime = GetThrowTimeAtLocation(catcher, catchPosition, currentBase, catchEndTime);

            bool ballArrivesBeforeRunner = throwTime < runTime;

            if (updateArrivalTime)
            {
                currentBase.BallArrivalType = ballArrivesBeforeRunner ? Base.eBallArrivalType.Throw : Base.eBallArrivalType.Run;
                currentBase.BallArrivalTime = ballArrivesBeforeRunner ? throwTime : runTime;
            }

            if (updateAnticipatinoTime)
            {
                currentBase.MinAnticipatedBallArrivalTime = ballArrivesBeforeRunner ? throwTime : runTime;
            }
        }

        private float GetRunTimeAtLocation(Fielder catcher, ThrowLocation location, float readyToRunTime)
        {
            // Despite the variable name this is a time: the catcher's run time to the location's
            // fielding position, added to when he can start running.
            float distanceToLocation = catcher.GetRunTimeToPosition(location.FieldingPosition.ToVector2XZ());
            return readyToRunTime + distanceToLocation;
        }

        public static float GetThrowTimeAtLocation(Fielder thrower, Vector2 throwPosition, ThrowLocation location, float throwReadyTime)
        {
			float throwTime = Single.PositiveInfinity;
			// Goes through the singleton's dispatcher because the method is static. If the thrower
			// himself covers the location, the throw time stays +infinity.
			Fielder locationFielder = ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.GetCoveringFielder(location.Type);
			if (locationFielder != thrower)
			{
                Fielder.eThrowDistance distance;
                float throwDistance = thrower.GetThrowDistance(throwPosition, location.Type, out distance);
				float throwPreAnimTime;
				// A throw already under way only has its remaining wind-up left; otherwise the
				// full pre-throw animation for this distance band is charged.
				if (thrower.CurrentAction is ThrowBall)
				{
					throwPreAnimTime = Mathf.Max(0.0f, thrower.ThrowTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
				}
				else
				{
                    throwPreAnimTime = Fielder.PreThrowAnimationTime[(int)distance];
				}
				float throwSpeed = thrower.ThrowSpeed;
				float throwDuration = throwDistance / throwSpeed;
				// The ball cannot arrive before coverage starts; example: ready 5.0, wind-up 0.5,
				// 30 m at 30 m/s gives 6.5, but coverage starting at 7.0 makes it 7.0.
				throwTime = Mathf.Max(location.CoverageStartTime, throwReadyTime + throwPreAnimTime + throwDuration);
			}
			return throwTime;
        }

        public void SendFielderToFence(Fielder fielder)
        {
            Vector2 fenceLocation = Baseball.Trajectory.GetPosition(Baseball.Trajectory.OutsideTime).ToVector2XZ();
            Vector2 fielderLocation = fielder.GetPosition().ToVector2XZ();

            Vector2 difference = fenceLocation - fielderLocation;
            // Fielders already within kDistanceAwayFromFence of the point get no new action.
            if (difference.sqrMagnitude >= kDistanceAwayFromFence * kDistanceAwayFromFence)
            {
                // Example: a fielder 10 m from the point is sent 8 m toward it.
                fenceLocation -= difference.normalized * kDistanceAwayFromFence;
                fielder.Goto(new CatchBall(fielder, fenceLocation));
            }
        }

        private Fielder SendBackupCatchBall(eFielderDispatchType dispatchType, bool userTeam, Fielder bestCatcher, List<Fielder> availableFielders)
        {
            float gracePeriod = FielderDispatchTypeExt.GetCatchGracePeriod(dispatchType, userTeam, true);
            float reactionDelay = FielderDispatchTypeExt.GetCatchReactionDelay(dispatchType, userTeam, true);
            // Backup catches are generated with the backup flag and their own grace period and
            // reaction delay.
            List<CatchInfo> availableCatches = CatchCalculator.GenerateCatches(availableFielders, Baseball, false, true, Mathf.Max(gracePeriod, reactionDelay));
            int bestIndex = CatchCalculator.FindBestCatcher(availableFielders, availableCatches, Baseball);

            Fielder backupCatchFielder;
            CatchInfo backupCatchInfo = null;
            if (bestIndex < 0)
            {
                List<Fielder> fenceCatchers = OrderFieldersToFence(availableFielders);
                backupCatchFielder = fenceCatchers[0];
            }
            else
            {
                backupCatchFielder = availableFielders[bestIndex];
                backupCatchInfo = availableCatches[bestIndex];
            }

            bool isInfielder;
            // Infielders always back up; an outfielder backs up only if the catch spot, or the
            // fence point when he has no catch, lies in his outfielder zone.
            if (backupCatchFielder.IsInfielder())
            {
                isInfielder = true;
            }
            else
            {
                Vector2 catchPosition;
                if (backupCatchInfo != null)
                {
                    catchPosition = Baseball.Trajectory.GetPosition(backupCatchInfo.CatchTime).ToVector2XZ();
                }
                else
                {
                    catchPosition = Baseball.Trajectory.GetPosition(Baseball.Trajectory.OutsideTime).ToVector2XZ();
                }
                isInfielder = ManagerSingleton<BallGameModel>.Instance.FielderConstants.IsInOutfielderZone(backupCatchFielder.DefensivePosition, catchPosition);
            }

            if (isInfielder)
            {
                CatchBall(backupCatchFielder, backupCatchInfo, true, reactionDelay);
                return backupCatchFielder;
            }

            // Null tells DispatchFieldersToCatchBall that no backup was sent, so this fielder's
            // catch gets reset too.
            return null;
        }

        private void CatchBall(Fielder fielder, CatchInfo catchInfo, bool backup, float reactionDelay)
        {
            if (reactionDelay > 0.0f)
            {
                // A fielder still running to a position is finished with it before the new
                // reaction time is applied to his current action.
                if (fielder.CurrentAction is RunningToPosition)
                {
                    fielder.OnReachedRunningPosition();
                }

                fielder.CurrentAction.ReactionTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + reactionDelay;
            }

            // A missing or infinite catch time means the ball cannot be caught in the air, so the
            // fielder runs toward the fence instead.
            if (catchInfo != null && !Single.IsPositiveInfinity(catchInfo.CatchTime))
            {
                fielder.CatchBallAtTime(Baseball.Trajectory, catchInfo, backup);
            }
            else
            {
                SendFielderToFence(fielder);
            }
        }

        private Fielder AssignCutOffCoverer(Fielder designatedBallCatcher, Fielder secondBaseCoverer, Vector3 catchPosition)
        {
            Fielder cutOffFielder = null;
            if (IsCutoffCoverageNeeded(designatedBallCatcher, catchPosition))
            {
                // The middle infielder who is not covering second takes the cutoff.
                if (secondBaseCoverer.DefensivePosition == eDefensePosition.ke_SecondBase)
                {
                    cutOffFielder = _fielders[(int)eDefensePosition.ke_Shortstop];
                }
                else
                {
                    cutOffFielder = _fielders[(int)eDefensePosition.ke_SecondBase];
                }
                cutOffFielder.CoverLocation(eThrowLocation.ke_Cutoff);
            }
            return cutOffFielder;
        }

        private Vector3 ComputeCatchPosition(Fielder fielder)
        {
            // Returns the zero vector when there is no fielder.
            Vector3 catchPosition = Vector3.zero;
            if (fielder != null)
            {
                catchPosition = Baseball.Trajectory.GetPosition(fielder.Catch.CatchTime);
            }
            return catchPosition;
        }

        private Fielder _AssignHomePlateCoverer(Fielder designatedBallCatcher)
        {
            Fielder homePlateCoverer;

            // When the catcher is the one fielding the ball, the pitcher covers home plate.
            if (designatedBallCatcher != null && designatedBallCatcher.DefensivePosition == eDefensePosition.ke_Catcher)
            {
                homePlateCoverer = _fielders[(int)eDefensePosition.ke_Pitcher];
            }
            else
            {
                homePlateCoverer = _fielders[(int)eDefensePosition.ke_Catcher];
            }
            return homePlateCoverer;
        }

        private Fielder _AssignThirdBaseCoverer(Fielder designatedBallCatcher)
        {
            Fielder thirdBaseCoverer;

            // When the third baseman fields the ball, the pitcher covers third.
            if (designatedBallCatcher != null && designatedBallCatcher.DefensivePosition == eDefensePosition.ke_ThirdBase)
            {
                thirdBaseCoverer = _fielders[(int)eDefensePosition.ke_Pitcher];
            }
            else
            {
                thirdBaseCoverer = _fielders[(int)eDefensePosition.ke_ThirdBase];
            }
            return thirdBaseCoverer;
        }

        private Fielder _AssignSecondBaseCoverer(Fielder designatedBallCatcher)
        {
            bool designatedCatcherIsSecondBaseman = (designatedBallCatcher != null && designatedBallCatcher.DefensivePosition == eDefensePosition.ke_SecondBase);
            bool designatedCatcherIsShortstop = (designatedBallCatcher != null && designatedBallCatcher.DefensivePosition == eDefensePosition.ke_Shortstop);

            // Compares the x and y parts of the launch's horizontal velocity; example: (5, 3)
            // counts as heading toward third.
            bool headingToward3B = this.Baseball.Trajectory.StartHorizontalVelocity.x > this.Baseball.Trajectory.StartHorizontalVelocity.y;
            Fielder secondBaseCoverer;

            // Shortstop covers when the ball heads that way and he is not fielding it, or when the
            // second baseman fields it; otherwise the second baseman covers.
            if ((headingToward3B && !designatedCatcherIsShortstop) || designatedCatcherIsSecondBaseman)
            {
                secondBaseCoverer = _fielders[(int)eDefensePosition.ke_Shortstop];
            }
            else
            {
                secondBaseCoverer = _fielders[(int)eDefensePosition.ke_SecondBase];
            }

            return secondBaseCoverer;
        }

        private Fielder _AssignFirstBaseCoverer(Fielder designatedBallCatcher)
        {
            Fielder firstBaseCoverer;

            // When the first baseman fields the ball, the pitcher covers first.
            if (designatedBallCatcher != null && designatedBallCatcher.DefensivePosition == eDefensePosition.ke_FirstBase)
            {
                firstBaseCoverer = _fielders[(int)eDefensePosition.ke_Pitcher];
            }
            else
            {
                firstBaseCoverer = _fielders[(int)eDefensePosition.ke_FirstBase];
            }
            return firstBaseCoverer;
        }

        private Fielder AssignBaseCoverer(eThrowLocation location, Fielder designatedBallCatcher, eFielderDispatchType dispatchType)
        {
            // An existing coverer is returned untouched, with no reset or new reaction time.
            Fielder fielder = GetCoveringFielder(location);
            if (fielder == null)
            {
                // Only the four bases are handled, and they are the only locations
                // DispatchFieldersToCatchBall passes in.
                switch (location)
                {
                    case eThrowLocation.ke_FirstBase: fielder = _AssignFirstBaseCoverer(designatedBallCatcher); break;
                    case eThrowLocation.ke_SecondBase: fielder = _AssignSecondBaseCoverer(designatedBallCatcher); break;
                    case eThrowLocation.ke_ThirdBase: fielder = _AssignThirdBaseCoverer(designatedBallCatcher); break;
                    case eThrowLocation.ke_HomePlate: fielder = _AssignHomePlateCoverer(designatedBallCatcher); break;
                    default: break;
                }

                // Make sure we've reset our fielder state before we have him cover his base (he may have been designated to be the Cutoff at some point
                // and we want to ensure any remaining data in the WallClimbing and Catch states is wiped/forgotten)
                fielder.ResetCatch();

                // Make sure we have a minimum wait time before making our fielders assume a base covering position
                fielder.CurrentAction.ReactionTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + FielderDispatchTypeExt.GetBaseCoverageReactionDelay(dispatchType);

                fielder.CoverLocation(location);
            }

			return fielder;
        }

        #endregion
  
        #region Team Setup

		public void SetTeam(LineupCard lineup, UniformInfo uniform)
		{
			// Every fielder is reset and moved to the bench; OnPlayReset then places them in their
			// default spots.
			for (int i = 0; i < (int)eDefensePosition.ke_Count; ++i)
			{
				Fielder fielder = _fielders[i];
				fielder.Reset();
			}

			TeleportFieldersToBench();
		}

		private void OnCameraModeChanged(CameraMode mode)
		{
			// The pitcher stands at field height in the fielding camera and is raised otherwise.
			ModifyPitcherElevationDependingOnViewMode(mode == CameraMode.Fielding);
		}

		private void ModifyPitcherElevationDependingOnViewMode(bool fieldingMode)
		{
            // Observers do not move the pitcher locally.
            if (MultiplayerManager.IsOnlineGame && IsNetworkObserver)
            {
                return;
            }

			Fielder pitcher = GetFielder(eDefensePosition.ke_Pitcher);
			Vector3 pitcherPosition = pitcher.GetPosition();
			// Height is taken from default position entry 0, not from the pitcher's current
			// height; example: base 0.0 gives 0.25 outside fielding mode.
			if (fieldingMode)
				pitcherPosition.y = _defaultFielderPositions[0].position.y;
			else
				pitcherPosition.y = _defaultFielderPositions[0].position.y + kPitcherFloatingHeightMeter;
			pitcher.SetPosition(pitcherPosition);
		}

		public Vector2 GetFielderDefaultPosition(eDefensePosition defensePosition)
		{
			Vector3 defaultPosition = this._defaultFielderPositions[(int)defensePosition].position;
			// Drops the height and keeps x and z.
			return new Vector2(defaultPosition.x, defaultPosition.z);
		}

		public void OnFielderAvailable(Fielder fielder, eThrowLocation dismissedLocation = eThrowLocation.ke_None)
		{
			// Only an unfocused fielder with no assignment is offered a base; others go straight
			// to their default action.
			if (!fielder.IsFocused && fielder.LocationTypeToCover == eThrowLocation.ke_None)
			{
				// Find a base coverer, and assign this fielder
				for (eBaseType baseType = eBaseType.ke_FirstBase; baseType < eBaseType.ke_HomePlate; ++baseType)
				{
					if (baseType.GetThrowLocation() != dismissedLocation)
					{
						Fielder coverer = FindBestCoverer(baseType.GetThrowLocation(), false);
						if (fielder == coverer)
						{
							fielder.CoverLocation(baseType.GetThrowLocation());
							return;
						}
					}
				}
			}

			// If not, return this fielder to a default position by doing default fielder actions
			fielder.DoDefaultAction();
		}

        #endregion
    }
}
