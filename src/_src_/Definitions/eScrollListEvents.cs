/*
 * Scroll list events numbered zero to four, from ItemFocused to ItemUnfocused.
 */
namespace Game
{
    public enum eScrollListEvents
    {
        ItemFocused = 0,
        ItemSelected,
        ScrollingNext,
        ScrollingPrev,
        ItemUnfocused
    }
}
