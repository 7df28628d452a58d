/*
 * Handedness values Left (0), Right (1) and Switch (2), with None at -1.
 */
namespace Game
{
    public enum eHandedness
    {
        None = -1,
        Left = 0,
        Right,
        Switch
    }
}
