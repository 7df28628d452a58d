/*
 * Numbers the three status categories, load, enter and focus, as uint values zero to two.
 */
namespace GFContextLib
{
    public enum GFContextStatusCategory : uint
    {
        eLoadStatus         = 0,
        eEnterStatus        = 1,
        eFocusStatus        = 2,
    }
}
