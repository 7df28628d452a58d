/*
 * Three hit directions, Left, Middle and Right, numbered zero to two.
 */
namespace Game
{
    public enum HitDirection
    {
 	Left,
	Middle,
	Right
    }
}
