/*
 * Tag types Standing (0) and Running (1), with None at -1 and Count 2.
 */
namespace Game
{
    public enum eTagType
    {
        None = -1,
        Standing = 0,
        Running,

        Count,
    }
}
