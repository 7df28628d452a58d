using System;

namespace Game
{
    //! Delegate for object state changes.
    public delegate void OnBallGameStateChange(eBallGameState newState);

    //! Interface for an object that has a state machine.
    public interface IBallGameStateMachine
    {
        //! Property to retrieve the current state.
        eBallGameState State { get; }
    }
}
