namespace Game
{
    /// <summary>        
    /// 	Class:		eFoulTrigger
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the trigger for foul experience
    /// </summary>
    public enum eFoulTrigger
    {
        /// <summary>
        /// None is 0, so a default-initialized trigger means no foul.
        /// </summary>
        None,

        CrossFirstBaseLine,
        CrossThirdBaseLine,

        TouchGroundFenceOrOutOfPlay
    }
}
