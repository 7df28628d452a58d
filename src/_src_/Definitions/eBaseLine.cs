/*
 * Base lines FirstBase (0) and ThirdBase (1), with None at -1.
 */
namespace Game
{
    public enum eBaseLine
    {
        None = -1,
        FirstBase = 0,
        ThirdBase,
    }
}
