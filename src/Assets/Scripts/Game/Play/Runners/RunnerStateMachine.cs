using UnityEngine;

namespace Game
{
    /// <summary>
    /// State machine for a runner (the batter included) on the field.
    /// </summary>
    [RequireComponent(typeof(Sellaria_EventReceiver))]
    public class RunnerStateMachine : StateMachine
    {
        /// <summary>
        /// Defines the transition IDs for this state machine. They are checked in this order.
        /// </summary>
        public enum eTransitions
        {
            /// <summary>
            /// The runner is out or has scored and walks back to the dugout
            /// </summary>
            ReturnToBench = 1,
            /// <summary>
            /// The pitch is about to hit the batter
            /// </summary>
            HitByPitch = 2,
            /// <summary>
            /// The batter swings or bunts
            /// </summary>
            Swing = 4,
            /// <summary>
            /// The runner starts sliding into his target base
            /// </summary>
            Slide = 8,
            /// <summary>
            /// The runner was given a new target to run to
            /// </summary>
            Run = 16,
            /// <summary>
            /// The runner stays at his current base
            /// </summary>
            Idle = 32,
            /// <summary>
            /// The runner is back on his start base, ready to tag up on a fly ball
            /// </summary>
            Tag = 64,
            /// <summary>
            /// The runner is off his base, waiting to see if the fly ball is caught
            /// </summary>
            WaitForCatch = 128,
            /// <summary>
            /// The runner stopped (direction change, slide) before reaching his run target and runs again
            /// </summary>
            ChangeDirectionDone = 256,
        }

        /// <summary>
        /// Groups of transitions the runner states check with ExecuteTransitions.
        /// </summary>
        [System.Flags]
        public enum eTransitionGroup : uint
        {
            RegularTransitions = (uint)(eTransitions.ReturnToBench | eTransitions.Run | eTransitions.Idle),
            ChangeDirectionDone = (uint)eTransitions.ChangeDirectionDone,
            Exceptions = (uint)eTransitions.ReturnToBench,
            SlideTransitions = (uint)eTransitions.Slide,
            TagTransitions = (uint)eTransitions.Tag,
            FlyoutCatchTransitions = (uint)eTransitions.WaitForCatch,
        }

        Sellaria_EventReceiver _eventReceiver;
        Runner _runner;

        // An event stays received for a whole execution: each one moves the runner into its state once.
        bool _runEventHandled;
        bool _idleEventHandled;

        /// <summary>
        /// The associated Runner
        /// </summary>
        public Runner Runner
        {
            get
            {
                if (_runner == null)
                {
                    _runner = GetComponent<Runner>();
                }
                return _runner;
            }
        }

        protected override void Awake()
        {
            _eventReceiver = GetComponent<Sellaria_EventReceiver>();

            base.Awake();
        }

        public override void Execute(float deltaTime)
        {
            _eventReceiver.ReceiveEvents();
            _runEventHandled = false;
            _idleEventHandled = false;

            base.Execute(deltaTime);
        }

        public bool ExecuteTransitions(eTransitionGroup transitionGroup)
        {
            return ExecuteTransitions((uint)transitionGroup);
        }

        protected override void CreateTransitions()
        {
            SetTransitions<RunnerStateBatting>((int)eTransitions.ReturnToBench, (int)eTransitions.HitByPitch, (int)eTransitions.Swing, (int)eTransitions.Run, (int)eTransitions.Idle);
            SetTransitions<RunnerStateSwing>((int)eTransitions.ReturnToBench, (int)eTransitions.HitByPitch, (int)eTransitions.Run, (int)eTransitions.Idle);
            SetTransitions<RunnerStateHitByPitch>((int)eTransitions.ReturnToBench, (int)eTransitions.Run, (int)eTransitions.Idle);
        }

        public override bool CheckAndExecuteTransition(int au16_TransitionID)
        {
            switch (au16_TransitionID)
            {
                case (int)eTransitions.ReturnToBench:
                    return CheckAndExecuteTransition_ReturnToBench();
                case (int)eTransitions.HitByPitch:
                    return CheckAndExecuteTransition_HitByPitch();
                case (int)eTransitions.Swing:
                    return CheckAndExecuteTransition_Swing();
                case (int)eTransitions.Slide:
                    return CheckAndExecuteTransition_Slide();
                case (int)eTransitions.Run:
                    return CheckAndExecuteTransition_Run();
                case (int)eTransitions.Idle:
                    return CheckAndExecuteTransition_Idle();
                case (int)eTransitions.Tag:
                    return CheckAndExecuteTransition_Tag();
                case (int)eTransitions.WaitForCatch:
                    return CheckAndExecuteTransition_WaitForCatch();
                case (int)eTransitions.ChangeDirectionDone:
                    return CheckAndExecuteTransition_ChangeDirectionDone();
                default:
                    return false;
            }
        }

        //ReturnToBench
        public bool CheckReturnToBench()
        {
            return Runner.ReturnToDugout;
        }
        public bool CheckAndExecuteTransition_ReturnToBench()
        {
            if (CheckReturnToBench())
            {
                return Transition<RunnerStateReturnToBench>((int)eTransitions.ReturnToBench);
            }
            return false;
        }
        //HitByPitch
        public bool CheckHitByPitch()
        {
            return Runner.WillBeHitByPitch() &&
                ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Runner.HitByPitchStartTime;
        }
        public bool CheckAndExecuteTransition_HitByPitch()
        {
            if (CheckHitByPitch())
            {
                return Transition<RunnerStateHitByPitch>((int)eTransitions.HitByPitch);
            }
            return false;
        }
        //Swing
        public bool CheckSwing()
        {
            return Runner.IsBatting &&
                (Runner.BattingState == BattingState.Swinging || Runner.BattingState == BattingState.Bunting);
        }
        public bool CheckAndExecuteTransition_Swing()
        {
            if (CheckSwing())
            {
                return Transition<RunnerStateSwing>((int)eTransitions.Swing);
            }
            return false;
        }
        //Slide
        public bool CheckSlide()
        {
            return Runner.SlideType != Runner.eSlideType.None &&
                !Runner.IsSliding &&
                ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Runner.SlideAnimStartTime;
        }
        public bool CheckAndExecuteTransition_Slide()
        {
            if (CheckSlide())
            {
                return Transition<RunnerStateSlide>((int)eTransitions.Slide);
            }
            return false;
        }
        //Run
        public bool CheckRun()
        {
            return !_runEventHandled && _eventReceiver.CheckEvent(RunnerEventList.eEvents.Run);
        }
        public bool CheckAndExecuteTransition_Run()
        {
            if (CheckRun())
            {
                _runEventHandled = true;
                return Transition<RunnerStateRun>((int)eTransitions.Run);
            }
            return false;
        }
        //Idle
        public bool CheckIdle()
        {
            return !_idleEventHandled && _eventReceiver.CheckEvent(RunnerEventList.eEvents.Idle);
        }
        public bool CheckAndExecuteTransition_Idle()
        {
            if (CheckIdle())
            {
                _idleEventHandled = true;
                return Transition<RunnerStateIdle>((int)eTransitions.Idle);
            }
            return false;
        }
        //Tag
        public bool CheckTag()
        {
            return Runner.IsTagging;
        }
        public bool CheckAndExecuteTransition_Tag()
        {
            if (CheckTag())
            {
                return Transition<RunnerStateTag>((int)eTransitions.Tag);
            }
            return false;
        }
        //WaitForCatch
        public bool CheckWaitForCatch()
        {
            return Runner.IsWaitingForCatch;
        }
        public bool CheckAndExecuteTransition_WaitForCatch()
        {
            if (CheckWaitForCatch())
            {
                return Transition<RunnerStateWaitForCatch>((int)eTransitions.WaitForCatch);
            }
            return false;
        }
        //ChangeDirectionDone
        public bool CheckChangeDirectionDone()
        {
            return !Runner.IsChangingDirection &&
                Runner.RunningMode != Runner.eRunningMode.None &&
                !Runner.IsAtTarget() &&
                !(GetCurrentState() is RunnerStateRun);
        }
        public bool CheckAndExecuteTransition_ChangeDirectionDone()
        {
            if (CheckChangeDirectionDone())
            {
                return Transition<RunnerStateRun>((int)eTransitions.ChangeDirectionDone);
            }
            return false;
        }
    }
}
