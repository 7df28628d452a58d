/*
 * Two playing users at 0 and 1, with Invalid at -1 and Count equal to 2.
 */
namespace Game
{	
	public enum PlayingUser
	{
		Invalid = -1,
		Player1 = 0,		
		Player2 = 1,

        Count,
	}
}
