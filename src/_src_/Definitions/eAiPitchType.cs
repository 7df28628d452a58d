/*
 * Ten AI pitch kinds numbered zero to nine, with None at -1 and Count 10; the order differs from
 * PitchType, so casting between the two enums maps different pitches.
 */
namespace Game
{
    public enum eAiPitchType
    {
        None = -1,
        FourSeamFastBall,
        TwoSeamFastBall,
        Cutter,
        Changeup,
        Slider,
        Curveball,
        Sinker,
        SlowKnuckleball,
        MediumKnuckleball,
        Splitter,
        Count
    }
}
