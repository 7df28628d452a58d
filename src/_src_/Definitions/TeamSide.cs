/*
 * Home and Away sides numbered zero and one, with None at -1 and Count 2.
 */
namespace Game
{		
	public enum TeamSide
	{
		None = -1,
		Home,
		Away,
		Count,		
	}
}
