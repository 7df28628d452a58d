/*
 * Cutscene events with None at zero and HomeRun at one, unlike CutsceneType, where HomeRun is
 * zero.
 */
namespace Game
{
    public enum eCutsceneEvent
    {
        None = 0,
        HomeRun,
    }
}
