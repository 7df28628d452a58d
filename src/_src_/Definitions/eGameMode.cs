namespace Game
{
    /// <summary>        
    /// 	Class:		eGameMode        
    /// 	Language:	C Sharp        
    /// 	Description:	Defines the game modes that the game may be in.
    /// </summary>
    public enum eGameMode
    {
        //! UI Main menu
        None,
        //! Exhibition play: "Quick Play"
        Exhibition,
        //! Season mode: "Road to the Show"
        Season,
        //! ... "Bracket Mode"
        Postseason,
        //! ... "Ranked Match"
        Ranked,
        //! ... "Xbox LIVE Game(??)": Not needed for Tiger but useful for Wii
        Friendly,
        //! Demo mode
        Demo
    }
}
