/*
 * Bit flags telling when something runs, one bit per load, enter or focus status, combinable with
 * bitwise OR.
 */
using System;

namespace GFContextLib
{
    [Flags]
    public enum GFContextRunScope : uint
    {
        eRunWhenLoaded              = (1 << 0),
        eRunWhenEntered             = (1 << 1),
        eRunWhenFocused             = (1 << 2),

        eRunWhenLoading             = (1 << 3),
        eRunWhenUnloading           = (1 << 4),

        eRunWhenEntering            = (1 << 5),
        eRunWhenLeaving             = (1 << 6),

        eRunWhenFocusing            = (1 << 7),
        eRunWhenUnfocusing          = (1 << 8),

        /// <summary>
        /// Combines bits 1, 5 and 6: 2 + 32 + 64 = 98.
        /// </summary>
        eRunWhenActive              = eRunWhenEntered | eRunWhenEntering | eRunWhenLeaving,
        /// <summary>
        /// Bits 3 to 8, value 8 + 16 + 32 + 64 + 128 + 256 = 504, covering every transition flag
        /// but not eRunWhenLoaded, eRunWhenEntered or eRunWhenFocused; written as raw shifts, so
        /// renumbering a transition flag means updating it by hand.
        /// </summary>
        eRunWhenExecutingAnyAction  = (1 << 3) | (1 << 4) | (1 << 5) | (1 << 6) | (1 << 7) | (1 << 8),
    };
}
