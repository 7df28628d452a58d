namespace Game
{
    /// <summary>        
    /// 	Class:		eMobileControlType        
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the control type for mobile.
    /// </summary>
    public enum eMobileControlType
    {
        /// <summary>
        /// Hardcore is 0, so a zeroed value selects Hardcore; Count is 2.
        /// </summary>
        Hardcore = 0,
        Natural,
        Count,
    }
}
