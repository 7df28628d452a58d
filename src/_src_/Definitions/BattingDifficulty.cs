/*
 * Three human difficulty levels followed by three AI levels, implicitly numbered zero to five.
 */
namespace Game
{
	public enum BattingDifficulty
	{
		Easy,
		Medium,
		Hard,
        AiEasy,
        AiMedium,
        AiHard,
	}
}
