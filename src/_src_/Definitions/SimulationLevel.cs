namespace Game
{
    /// <summary>
    /// Levels run from widest to narrowest scope, Game 0 through Pitch 3, then Count 4.
    /// </summary>
    public enum SimulationLevel
    {
        //! Represent a match.
        Game = 0,
        //! Represent an inning.
        Inning,        
        //! Represent an at bat.
        AtBat,        
        //! Represent a pitch.
        Pitch,        
        Count,
    }
}
