/*
 * Maps each umpire call to a Character animation. GetAnim is an extension method, so it is called
 * as call.GetAnim().
 */
namespace Game
{
    /// <summary>
    /// The umpire animation that makes each call.
    /// </summary>
    public static class eUmpireCallExtension
    {
        public static Character.AnimType GetAnim(this eUmpireCall call)
        {
            switch (call)
            {
                case eUmpireCall.Out:
                    return Character.AnimType.Out;
                case eUmpireCall.FlyOut:
                    return Character.AnimType.FlyOut;
                case eUmpireCall.Safe:
                    return Character.AnimType.Safe;
                case eUmpireCall.Foul:
                    return Character.AnimType.Foul;
                case eUmpireCall.Fair:
                    return Character.AnimType.Fair;
                // Any call not listed above, including values added to eUmpireCall later, gets
                // AnimType.None rather than an error.
                default:
                    return Character.AnimType.None;
            }
        }
    }
}
