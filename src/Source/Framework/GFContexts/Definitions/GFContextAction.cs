/*
 * Names six context actions as uint values zero to five, paired as load/unload, enter/leave and
 * unfocus/focus.
 */
namespace GFContextLib
{
    public enum GFContextAction : uint
    {
        eLoad        = 0,
        eUnload      = 1,
        eEnter       = 2,
        eLeave       = 3,
        eUnfocus     = 4,
        eFocus       = 5,
    }
}
