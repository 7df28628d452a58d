/*
 * Plays the logos sequence through a single logos component, as a plain context with no menu
 * component, popup or links.
 */
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for Logos
    /// </summary>    
    public class LogosContext : GFContext
    {
        protected LogosComponent mLogosComponent;

        public LogosContext(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            mLogosComponent = new LogosComponent();
            AddContextComponent(mLogosComponent);
        }
    }
}
