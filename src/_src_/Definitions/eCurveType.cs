/*
 * Curve kinds with None at zero, then a throwing-side curve and two glove-side strengths.
 */
namespace Game
{
    public enum eCurveType
    {
        None = 0,
        ThrowingSide,
        GloveSideLight,
        GloveSideHeavy,
    }
}
