/*
 * Two roster types: Original with value zero and Current with value one.
 */
namespace Game
{
    public enum eRosterType
    {
        Original = 0,
        Current 

    }
}
