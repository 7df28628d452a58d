/*
 * Three divisions East, Central and West; AllStar shares value 3 with NormalDivisionCount.
 */
namespace Game
{
    public enum eDivision
    {
        None = -1,
        East = 0,
        Central = 1,
        West = 2,
        NormalDivisionCount,
        AllStar = NormalDivisionCount,
    }
}
