/*
 * Five hit types numbered zero to four, with Count 5; unlike eHitType it has no Bunt and no None
 * member.
 */
namespace Game
{
    public enum eExportedHitTypes
    {
        SlowGroundBall = 0,
        FastGroundBall,
        LineDrive,
        FlyBall,
        Popup,

        Count,
    }
}
