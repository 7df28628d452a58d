/*
 * Reports whether an OptionsType lies between MainMenuOptions and PauseMenuOptions inclusive.
 */
namespace Game
{
    static public class OptionsTypeExt
    {
        static public bool IsValid( this OptionsType type )
        {
            return type >= OptionsType.MainMenuOptions && type <= OptionsType.PauseMenuOptions;
        }
    }
}
