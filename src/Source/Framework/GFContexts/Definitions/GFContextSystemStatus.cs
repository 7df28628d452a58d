/*
 * Three uint system states: eIdle is zero, followed by eActive and eShuttingDown.
 */
namespace GFContextLib
{
    public enum GFContextSystemStatus : uint
    {
        eIdle              = 0,
        eActive            = 1,
        eShuttingDown      = 2,
    }
}
