/*
 * Four uint load states for a context, with zero as eNotLoaded, then loading, loaded and
 * unloading.
 */
namespace GFContextLib
{
    public enum GFContextLoadStatus : uint
    {
        eNotLoaded          = 0,
        eLoading            = 1,
        eLoaded             = 2,
        eUnloading          = 3,
    }
}
