/*
 * Hair types Normal (0) and Bald (1), with Count equal to 2.
 */
namespace Game
{
    public enum eHairType
    {
        Normal = 0,
        Bald,
        Count

    }
}
