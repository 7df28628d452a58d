/*
 * Throw kinds with None at zero and OutAttempt explicitly one, followed by FastOutAttempt and
 * PickOff.
 */
namespace Game
{
    public enum eThrowType
    {
        None = 0,
        OutAttempt = 1,
        FastOutAttempt,
        PickOff,
    }
}
