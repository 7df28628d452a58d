/*
 * Five play outcomes, from Strike to HitByPitch, numbered zero to four.
 */
namespace Game
{
    public enum PlayResult
    {
        Strike,
        Foul,
        Ball,
        BallInPlay,
        HitByPitch
    }
}
