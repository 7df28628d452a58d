/*
 * Tag heights Low (0) and Medium (1), with None at -1 and Count 2.
 */
namespace Game
{
    public enum eTagHeight
    {
        None = -1,
        Low,
        Medium,
        Count
    }
}
