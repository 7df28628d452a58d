namespace Game
{
    /// <summary>        
    /// 	Class:		eThrowLocation        
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the throw location. Note that the values are used as indices to look up runner index too so make sure there is a mapping between the 2 enums if any value is added or removed.
    /// </summary>
    public enum eThrowLocation
    {
        ke_None = -1,
        ke_FirstBase = 0,
        ke_SecondBase,
        ke_ThirdBase,
        ke_HomePlate,
        /// <summary>
        /// ke_Cutoff is 4 and ke_PitchOut 5, past the four bases at 0 to 3.
        /// </summary>
        ke_Cutoff,
        ke_PitchOut,
        ke_count
    }
}
