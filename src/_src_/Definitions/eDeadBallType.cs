/*
 * Dead ball kinds from Foul (0) to HitByPitch (3), with None at -1.
 */
namespace Game
{
    public enum eDeadBallType
    {
        None = -1,
        Foul = 0,
        HomeRun,
        GroundRuleDouble,
        HitByPitch
    }
}
