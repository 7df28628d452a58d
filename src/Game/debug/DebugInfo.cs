/*
 * Singleton that creates one BattingInfo at construction and exposes it for the debug menu to
 * inspect.
 */
namespace Game.debug
{
    public class DebugInfo : Singleton<DebugInfo>
    {
        private DebugInfo()
        {
            BattingInfo = new BattingInfo();
        }

        public BattingInfo BattingInfo
        {
            get;
            private set;
        }
    }
}
