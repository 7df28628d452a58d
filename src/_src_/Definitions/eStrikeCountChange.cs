/// <summary>        
/// 	Class:		eStrikeCountChange        
/// 	Language:	C Sharp        
/// 	Description:	Defines a type of change that occured in the current count.
/// </summary>
public enum eStrikeCountChange
{
    //! No pitch happened
    None,
    //! Strike change count
    Strike,
    //! Ball change count
    Ball,
}
