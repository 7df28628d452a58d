/*
 * Four uint focus states; unlike the load and enter status enums, zero here is eFocused, not the
 * inactive state.
 */
namespace GFContextLib
{
    public enum GFContextFocusStatus : uint
    {
        eFocused     = 0,
        eUnfocusing  = 1,
        eUnfocused   = 2,
        eFocusing    = 3,
    }
}
