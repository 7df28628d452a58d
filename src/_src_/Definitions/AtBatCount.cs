/*
 * Value struct holding an at-bat count as two unsigned counters, strikes and balls.
 */
namespace Game
{
	public struct AtBatCount
	{
		public uint Strikes;
		public uint Balls;
	}
}
