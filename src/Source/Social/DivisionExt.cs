/*
 * Maps a division to its postseason slot. Any division other than East, Central or West yields
 * ePostseasonSlot.Count rather than a real slot.
 */
namespace Game
{
    public static class DivisionExt
    {
        public static ePostseasonSlot GetPostseasonSlot(this eDivision division)
        {
            switch (division)
            {
                case eDivision.East:
                    return ePostseasonSlot.EastDivision;
                case eDivision.Central:
                    return ePostseasonSlot.CentralDivision;
                case eDivision.West:
                    return ePostseasonSlot.WestDivision;
                default: 
                    return ePostseasonSlot.Count;
            }
        }
    }
}
