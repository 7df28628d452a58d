/*
 * Wipe states Empty (0), Intro and Outro, numbered zero to two.
 */
namespace Game
{
    public enum eWipeState
    {
        Empty = 0,
        Intro,
        Outro
    }
}
