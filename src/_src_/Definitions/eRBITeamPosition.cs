namespace Game
{
    /// <summary>
    /// Class: eRBITeamPosition    
    ///         
    /// This enum lists the different positions the player can be sorted into for team creation.
    /// </summary>
    public enum eRBITeamPosition
    {
        /// <summary>
        /// No None entry, unlike eDefensePosition; StartingPitcher is 0, BenchPlayer 11 and Count
        /// 12.
        /// </summary>
        StartingPitcher,
        Catcher,
        FirstBase,
        SecondBase,
        ThirdBase,
        Shortstop,
        LeftField,
        CenterField,
        RightField,
        DesignatedHitter,
        ReliefPitcher,
        BenchPlayer,
        Count
    }
}
