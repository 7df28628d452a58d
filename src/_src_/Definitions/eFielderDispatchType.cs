namespace Game
{
    /// <summary>
    /// Class: eFielderDispatchType
    ///
    /// Description: Different types of manual decisions made when fielding a baseball.
    /// </summary>
    public enum eFielderDispatchType
    {  
        /// <summary>
        /// Per the trailing notes, the first three values relate to the baseball and the two swaps
        /// to eFielderControlType.
        /// </summary>
        Hit,             // the fielder has obtained the ball off a fresh hit or throw       // baseball.
        FailedCatch,     // the fielder has failed to catch the ball when available          // baseball.
        BadThrow,        // the fielder has thrown the ball but missed target                // baseball.   
        ManualSwap,      // user manually switch the fielder currently controlled.           // eFielderControlType.Manual.
        AutomaticSwap    // the computer chose to switch the fielder.                        // eFielderControlType.Manual, Assisted.
    }
}
