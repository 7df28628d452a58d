/*
 * Three options menu contexts numbered zero to two, with Count equal to 3.
 */
namespace Game
{
    public enum OptionsType
    {
        MainMenuOptions,
        PauseMenuOptions,
        MultiplayerOptions,
        Count
    }
}
