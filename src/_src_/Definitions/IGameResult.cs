namespace Game
{
    //! Interface for a game simulation
    public interface IGameResult
    {
        /// <summary>
        /// May be TeamSide.None (-1); the interface does not rule that out.
        /// </summary>
        TeamSide WinningSide
        {
            get;
        }
    }
}
