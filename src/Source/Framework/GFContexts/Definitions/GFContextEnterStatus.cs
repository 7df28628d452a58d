/*
 * Four uint enter states for a context, with zero as eNotEntered, then eEntering, eEntered and
 * eLeaving.
 */
namespace GFContextLib
{
    public enum GFContextEnterStatus : uint
    {
        eNotEntered  = 0,
        eEntering    = 1,
        eEntered     = 2,
        eLeaving     = 3,
    }
}
