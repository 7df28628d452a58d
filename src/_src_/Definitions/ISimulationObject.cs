namespace Game
{
    //! Interface for a game object that can be simulated.
    public interface ISimulationObject
    {
        //! Returns whether the object is ready to be destroyed by the simulation.
        bool IsReadyToEndPlay
        {
            // Get-only, so the object itself decides when it can be destroyed.
            get;
        }
    }
}
