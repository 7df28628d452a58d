/*
 * Substitution kinds Pitcher, Batter and DoublePitcher, numbered zero to two.
 */
namespace Game
{
    public enum PlayerSubtitutionType
    {
        Pitcher,
        Batter,
        DoublePitcher
    }
}
