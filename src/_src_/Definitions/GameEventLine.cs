/*
 * Three event line ids numbered zero to two, followed by Count with value 3.
 */
namespace Game
{
    public enum GameEventLine
    {
        eEventLine0,
        eEventLine1,
        eEventLine2,
        Count
    }
}
