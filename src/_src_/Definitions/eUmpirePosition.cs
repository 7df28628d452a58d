namespace Game
{
    /// <summary>        
    /// 	Class:		eUmpirePosition        
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the positions an umpire can be at
    /// </summary>
    public enum eUmpirePosition
    {
        None	= -1,
        FirstBase   = 0 ,
        SecondBase  ,
        ThirdBase   ,
        HomePlate   ,
        WithoutOutfieldUmpireCount ,
        /// <summary>
        /// LeftField reuses 4 from WithoutOutfieldUmpireCount; WithOutfieldUmpireCount is 6.
        /// </summary>
        LeftField   = WithoutOutfieldUmpireCount,
        RightField  ,

        WithOutfieldUmpireCount
    }
}
