/*
 * Offensive events with None at zero, then seven results from Walk (1) to HitByPitch (7).
 */
namespace Game
{
    public enum eOffenseEvent
    {
        None = 0,
        Walk,
        Single,
        Double,
        Triple,
        HomeRun,
        GroundRuleDouble,
        HitByPitch,
    }
}
