/*
 * Drives the baseball's state from game events. Awake caches the Baseball and the event receiver,
 * and each Execute calls ReceiveEvents before the base step. CreateTransitions gives each state
 * type the transition IDs it may take. CheckAndExecuteTransition maps an ID to a check: pitched,
 * hit and thrown test the receiver for the matching BaseballEventList event, and caught tests
 * whether the ball has an Owner. A passing check calls ChangeState with the target state type and
 * returns its result.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    [RequireComponent(typeof(Baseball))]
    [RequireComponent(typeof(Sellaria_EventReceiver))]
    public class BaseballStateMachine : StateMachine
    {
        #region Variables

        public enum eTransitions
        {
            ke_Dead,
            ke_Pitched,
            ke_Hit,
            ke_Thrown,
            ke_Caught,
        }

        private Baseball mo_Baseball = null;
        public Baseball Baseball
        {
            get
            {
                return ( mo_Baseball );
            }
        }

        private Sellaria_EventReceiver mo_EventReceiver = null;

        #endregion

        #region Init

        /// <summary>
        /// The RequireComponent attributes guarantee both components. They are cached before
        /// base.Awake, so anything base.Awake triggers can already use them.
        /// </summary>
        protected override void Awake()
        {
            mo_Baseball = GetComponent<Baseball>();
            mo_EventReceiver = GetComponent<Sellaria_EventReceiver>();
            base.Awake();
        }

        #endregion

        #region StateMachine

        /// <summary>
        /// Events are taken in before the base step, so any event checks made during that step come
        /// after them.
        /// </summary>
        public override void Execute( float deltaTime )
        {
            mo_EventReceiver.ReceiveEvents();
            base.Execute(deltaTime);
        }

        /// <summary>
        /// Initial and FollowTrajectory list only Caught, Pitched lists Caught and Hit, and Caught
        /// lists Thrown and Pitched. ke_Dead is listed nowhere and has no case below.
        /// </summary>
        protected override void CreateTransitions()
        {
            SetTransitions<BaseballStateInitial>( (int)eTransitions.ke_Caught );
            SetTransitions<BaseballStateFollowTrajectory>( (int)eTransitions.ke_Caught );
            SetTransitions<BaseballStatePitched>( (int)eTransitions.ke_Caught, (int)eTransitions.ke_Hit );
            SetTransitions<BaseballStateCaught>( (int)eTransitions.ke_Thrown, (int)eTransitions.ke_Pitched );
        }

        /// <summary>
        /// Unknown IDs, including ke_Dead, return false without changing state.
        /// </summary>
        public override bool CheckAndExecuteTransition( int au16_TransitionID )
        {
            switch( au16_TransitionID )
            {
                case (int)eTransitions.ke_Pitched: return CheckAndExecuteTransition_Pitched();
                case (int)eTransitions.ke_Hit: return CheckAndExecuteTransition_Hit();
                case (int)eTransitions.ke_Caught: return CheckAndExecuteTransition_Caught();
                case (int)eTransitions.ke_Thrown: return CheckAndExecuteTransition_Thrown();
                default: return false;
            }
        }
        #endregion

        #region Conditions
        public bool CheckPitched()
        {
            return( mo_EventReceiver.CheckEvent<BaseballEventList.eEvents>( BaseballEventList.eEvents.ke_Pitched ) );
        }

        public bool CheckAndExecuteTransition_Pitched()
        {
            if( CheckPitched() )
            {
                return( ChangeState( typeof(BaseballStatePitched) ) );
            }

            return( false );
        }

        public bool CheckHit()
        {
            return( mo_EventReceiver.CheckEvent<BaseballEventList.eEvents>( BaseballEventList.eEvents.ke_Hit ) );
        }

        public bool CheckAndExecuteTransition_Hit()
        {
            if( CheckHit() )
            {
                return( ChangeState( typeof(BaseballStateFollowTrajectory) ) );
            }

            return( false );
        }

        /// <summary>
        /// Caught is not driven by an event. It holds whenever the Baseball reports a non-null
        /// Owner, so it stays true while the ball is held.
        /// </summary>
        public bool CheckCaught()
        {
            return( mo_Baseball.Owner != null );
        }

        public bool CheckAndExecuteTransition_Caught()
        {
            if( CheckCaught() )
            {
                return( ChangeState( typeof(BaseballStateCaught) ) );
            }

            return( false );
        }

        public bool CheckThrown()
        {
            return( mo_EventReceiver.CheckEvent<BaseballEventList.eEvents>( BaseballEventList.eEvents.ke_Thrown ) );
        }

        /// <summary>
        /// Hit and Thrown both lead to BaseballStateFollowTrajectory; only the triggering event
        /// differs.
        /// </summary>
        public bool CheckAndExecuteTransition_Thrown()
        {
            if( CheckThrown() )
            {
                return( ChangeState( typeof(BaseballStateFollowTrajectory) ) );
            }

            return( false );
        }

        #endregion

    }
}
