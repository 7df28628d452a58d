/*
 * Cutscene kinds, where HomeRun is the only member and has value zero.
 */
namespace Game
{
    public enum CutsceneType
    {
        HomeRun,
    }
}
