namespace Game
{
    /// <summary>        
    /// 	Class:		eDefensePosition
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the different positions on the field in the defensive state
    /// </summary>
    public enum eDefensePosition
    {
        /// <summary>
        /// ke_None is -1, so ke_Pitcher is 0, positions run 0 to 8 and ke_Count is 9.
        /// </summary>
        ke_None	    = -1,
        ke_Pitcher	,
        ke_Catcher	,
        ke_FirstBase ,
        ke_SecondBase ,
        ke_ThirdBase ,
        ke_Shortstop ,
        ke_LeftField ,
        ke_CenterField ,
        ke_RightField ,
        ke_Count 
    }
}
