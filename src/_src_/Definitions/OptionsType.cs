namespace Game
{
    public enum OptionsType
    {
        MainMenuOptions,
        PauseMenuOptions,
        Count
    }
}
