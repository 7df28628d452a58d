/*
 * Ball and bat contact classes; value 3 is exactly the bitwise OR of OverlapsCurrent (1) and
 * OverlapsLast (2).
 */
namespace Game
{
	public enum BallBatContact
	{
		None                    = 0,
		OverlapsCurrent         = 1,
		OverlapsLast            = 2,
		OverlapsCurrentAndLast  = 3,
		InBetween               = 4,
	}
}
