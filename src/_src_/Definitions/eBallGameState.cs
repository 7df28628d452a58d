namespace Game
{
    /// <summary>        
    /// 	Class:		eBallGameState        
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the different states in the ball state machine.
    /// </summary>
    public enum eBallGameState
    {
        //! Before start, uninitialized
        Uninitialized,
        //! Ball game play state
        Play,
        //! Ball game instantiation state
        Instantiation,
        //! Ball game intro state
        Intro,
        //! Ball game outro state
        Outro,
        //! State between half innings
        BetweenHalfInning,
        //! State between innings
        BetweenInning,

        /// <summary>
        /// Reset is 7, Destruction 8 and Over 9; Uninitialized at 0 is the default value.
        /// </summary>
        Reset,

        Destruction,
        Over,
    }
}
