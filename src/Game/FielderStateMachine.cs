/*
 * Runs a fielder's states and decides which state a transition leads to. Execute does nothing for
 * a network observer; otherwise it takes in queued events and then lets the base machine run the
 * current state. States ask for transitions with a mask of eTransitions flags (powers of two, with
 * 4 and 8 unused). CheckAndExecuteTransition handles one ID at a time, and each Check method looks
 * at the fielder's current action, movement, ball possession or a received event before switching
 * to the matching state class. CreateTransitions registers nothing; all routing goes through the
 * switch.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// State machine for a fielder on the field.
    /// </summary>
    [RequireComponent(typeof(Fielder))]
    [RequireComponent(typeof(Sellaria_EventReceiver))]
    public class FielderStateMachine : StateMachine
    {
        /// <summary>
        /// Defines the transition IDs for this state machine.
        /// </summary>
        public enum eTransitions
        {
            /// <summary>
            /// The fielder requests to run for some reason other than fielding
            /// </summary>
            Run = 1,
            /// <summary>
            /// The fielder is currently in action to catch the ball
            /// </summary>
            CatchBall = 2,
            /// <summary>
            /// The fielder requests to do the tag action
            /// </summary>
            Tag = 16,
            /// <summary>
            /// The fielder is currently in action to throw the ball to someone
            /// </summary>
            ThrowBall = 32,
            /// <summary>
            /// The fielder requests to do the pitch action
            /// </summary>
            Pitch = 64,
            /// <summary>
            /// The fielder needs to stop
            /// </summary>
            Idle = 128,
            /// <summary>
            /// The fielder requests to do the pick off action
            /// </summary>
            PickOff = 256
        };

        ///////////////////
        // Private Stuff // 
        ///////////////////

        Sellaria_EventReceiver _eventReceiver;
        Fielder _fielder;
        private Baseball Baseball
        {
            get { return BallGameModel.Instance.Baseball; }
        }

        ///////////////
        // Accessors //
        ///////////////

        /// <summary>
        /// The associated Fielder
        /// </summary>
        public Fielder Fielder
        {
            get { return _fielder; }
        }

        ////////////
        // Events //
        ////////////

        protected override void Awake()
        {
            // Both are set before base.Awake, so Fielder is already available to any FielderState
            // whose Awake reads it afterwards.
            _eventReceiver = GetComponent<Sellaria_EventReceiver>();
            _fielder = GetComponent<Fielder>();

            base.Awake();
        }

        public override void Execute(float deltaTime)
        {
            // An observer's fielder runs no state logic and consumes no events in this machine.
            if (Fielder.IsNetworkObserver)
            {
                return;
            }

            // Events are taken in before the state runs, so CheckPitch can see a Pitch event in
            // the same frame.
            _eventReceiver.ReceiveEvents();

            base.Execute(deltaTime);
        }

        ////////////////////
        // Implementation //
        ////////////////////

        protected override void CreateTransitions()
        {
        }

        /// <summary>
        /// Takes a single flag: a combined value such as Run | Tag (17) matches no case and returns
        /// false.
        /// </summary>
        public override bool CheckAndExecuteTransition(int au16_TransitionID)
        {
            switch (au16_TransitionID)
            {
                case (int)eTransitions.Idle:
                    {
                        return CheckAndExecuteTransition_Idle();
                    }
                case (int)eTransitions.ThrowBall:
                    {
                        return CheckAndExecuteTransition_ThrowBall();
                    }
                case (int)eTransitions.Pitch:
                    {
                        return CheckAndExecuteTransition_Pitch();
                    }
                case (int)eTransitions.Tag:
                    {
                        return CheckAndExecuteTransition_Tag();
                    }
                case (int)eTransitions.Run:
                    {
                        return CheckAndExecuteTransition_Run();
                    }
                case (int)eTransitions.CatchBall:
                    {
                        return CheckAndExecuteTransition_CatchBall();
                    }
                case (int)eTransitions.PickOff:
                    {
                        return CheckAndExecuteTransition_PickOff();
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        //Idle
        public bool CheckIdle()
        {
            // Idle is allowed only during Play with a ball that hasn't been hit; a null ball
            // blocks it.
            return Baseball != null &&
                !Baseball.IsHit &&
                    BallGameModel.Instance.State == eBallGameState.Play;

        }
        public bool CheckAndExecuteTransition_Idle()
        {
            if (CheckIdle())
            {
                return Transition<FielderStateIdle>((int)eTransitions.Idle);
            }
            return false;
        }
        //ThrowBall
        public bool CheckThrowBall()
        {

            // Needs both an assigned ThrowBall action and the ball in hand.
            return _fielder.CurrentAction is ThrowBall && _fielder.HasBall;
        }
        public bool CheckAndExecuteTransition_ThrowBall()
        {
            if (CheckThrowBall())
            {
                return Transition<FielderStateThrowBall>((int)eTransitions.ThrowBall);
            }
            return false;
        }
        //Pitch
        public bool CheckPitch()
        {
            // True when the receiver holds a FielderEventList Pitch event.
            return _eventReceiver.CheckEvent(FielderEventList.eEvents.Pitch);
        }
        public bool CheckAndExecuteTransition_Pitch()
        {
            if (CheckPitch())
            {
                return Transition<FielderStatePitch>((int)eTransitions.Pitch);
            }
            return false;
        }
        //Tag
        public bool CheckTag()
        {
            // The tag action must have started, not just be assigned.
            return _fielder.CurrentAction is TagIncomingRunner && _fielder.CurrentAction.Started;
        }
        public bool CheckAndExecuteTransition_Tag()
        {
            if (CheckTag())
            {
                return Transition<FielderStateTag>((int)eTransitions.Tag);
            }
            return false;
        }
        //Run
        public bool CheckRun()
        {
            // Run is entered whenever the fielder is moving, for any reason.
            return _fielder.IsMoving;
        }

        public bool CheckAndExecuteTransition_Run()
        {
            if (CheckRun())
            {
                return Transition<FielderStateRun>((int)eTransitions.Run);
            }
            return false;
        }
        //CatchBall
        public bool CheckCatchBall()
        {
            // Needs a started CatchBall action and a catch plan whose type, height and side are
            // all other than None; FielderStateCatchBall reads all three to choose and position
            // its animation.
            return _fielder.CurrentAction is CatchBall && _fielder.CurrentAction.Started && _fielder.Catch.CatchType != eCatchType.None && _fielder.Catch.CatchHeight != Fielder.CatchHeight.None && _fielder.Catch.CatchSide != Fielder.CatchSide.None;
        }
        public bool CheckAndExecuteTransition_CatchBall()
        {
            if (CheckCatchBall())
            {
                return Transition<FielderStateCatchBall>((int)eTransitions.CatchBall);
            }
            return false;
        }
        //PickOff
        public bool CheckAndExecuteTransition_PickOff()
        {
            // A pickoff reuses the throw state under the PickOff ID and needs the pickoff flag,
            // the ball in hand and a runner on some base.
            if (_fielder.PickOff && _fielder.HasBall && FielderDispatcher.AnyBaseOccupied())
            {
                return Transition<FielderStateThrowBall>((int)eTransitions.PickOff);
            }
            return false;
        }
    }
}
