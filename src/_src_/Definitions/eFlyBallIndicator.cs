/*
 * On is declared first, so default(eFlyBallIndicator) is On.
 */
namespace Game
{
    public enum eFlyBallIndicator
    {
        On,
        Off,
    }
}
