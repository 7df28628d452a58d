/*
 * Three int update group ids, Cover, Ai and Camera, numbered zero to two.
 */
namespace Game
{
    public enum UpdateGroups : int
    {
        Cover,
        Ai,
        Camera,
    }
}
