/*
 * Three batting states, Idle, Bunting and Swinging, numbered from zero upward.
 */
namespace Game
{
    public enum BattingState
    {
        Idle,
        Bunting,
        Swinging
    }
}
