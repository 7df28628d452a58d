/*
 * Uniform types Home to Retro numbered zero to three, with None at -1 and Count 4.
 */
namespace Game
{
    public enum eUniformType
    {
        None = -1,
        Home = 0,
        Away,
        Alternate,
        Retro,

        Count
    }
}
