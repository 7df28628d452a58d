/*
 * AI difficulty levels Easy, Medium and Hard, starting at an explicit zero.
 */
namespace Game
{
    public enum eAiDifficulty
    {
        Easy = 0,
        Medium,
        Hard
    }
}
