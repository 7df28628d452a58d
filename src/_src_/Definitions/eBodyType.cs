namespace Game
{
    /// <summary>        
    /// 	Class:		eBodyType        
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the body type for each player.
    /// </summary>
    public enum eBodyType
    {
        /// <summary>
        /// None is -1 so Thin is 0 and Count equals 3.
        /// </summary>
        None = -1,
        Thin = 0,
        Athletic,
        Large,
        Count,
    }
}
