/*
 * Base for every fielder state: Awake fetches the Fielder from the owning FielderStateMachine, and
 * the protected members give subclasses the shared baseball, the state machine and the fielder's
 * controller. Subclasses that override Awake must call this one, or _fielder stays null and
 * ToString, controller and most state code fail.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base class for all fielder states.
    /// </summary>
    [RequireComponent(typeof(FielderStateMachine))]
    public abstract class FielderState : State
    {
        protected Fielder _fielder;

        protected FielderState()
            : base()
        { }
        protected Baseball Baseball
        {
            get { return BallGameModel.Instance.Baseball; }
        }
        /////////////////////
        // Inherited Stuff //
        /////////////////////


        protected virtual void Awake()
        {
            _fielder = (GetSM() as FielderStateMachine).Fielder;
        }

        protected StateMachine SM
        {
            get
            {
                return GetSM();
            }
        }


        protected FielderController controller { get { return _fielder.FielderController; } }

        public override string ToString()
        {
            return "Fielder[" + _fielder.DefensivePosition + "] (" + GetStateName() + ")";
        }
    }
}
