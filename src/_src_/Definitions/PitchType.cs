/*
 * Seven pitch kinds numbered zero to six; None is -1 and Count is 7.
 */
namespace Game
{
    public enum PitchType
    {
        None = -1,
        Fastball,
        Changeup,
        Curveball,
        Cutter,
        Slider,
        Splitter,
        Knuckleball,
        Count,
    }
}
