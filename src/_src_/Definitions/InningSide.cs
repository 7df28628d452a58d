/*
 * Inning halves Top and Bottom numbered zero and one, with None at -1 and Count 2.
 */
namespace Game
{	
	public enum InningSide
	{		
		None = -1,
		Top,
		Bottom,
		Count,		
	}
}
