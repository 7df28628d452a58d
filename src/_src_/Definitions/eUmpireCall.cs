/*
 * Umpire calls Out to Fair, explicitly numbered zero to four, with None at -1 and Count 5.
 */
namespace Game
{
    public enum eUmpireCall
    {
        None    = -1,
        Out     = 0,
        FlyOut  = 1,
        Safe    = 2,
        Foul    = 3,
        Fair    = 4,

        Count   
    }
}
