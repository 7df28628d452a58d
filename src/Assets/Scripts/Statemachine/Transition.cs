/*
 * Describes a move from one state type to another, guarded by a Validate delegate; IsValid passes
 * a Context holding the machine and the origin state to that delegate and returns its answer
 * unchanged.
 */
using System;

public class Transition
{
    public delegate bool Validate(Context context);

    public class Context
    {
        public Context(StateMachine statemachine, State origin)
        {
            Statemachine = statemachine;
            Origin = origin;
        }

        public StateMachine Statemachine { get; protected set; }
        /// <summary>
        /// The setters are protected, so only Context or a subclass can change these after
        /// construction.
        /// </summary>
        public State Origin { get; protected set; }
    }

    private Validate validate = null;

    public Transition(Type originState, Type destinationState, Validate validate)
    {
        OriginState = originState;
        DestinationState = destinationState;
        this.validate = validate;
    }
    
    public Type OriginState { get; protected set; }
    public Type DestinationState { get; protected set; }

    public bool IsValid(Context context)
    {
        return validate(context);
    }
}
