/*
 * Handles a key press during the idle demo. When any key arrives while the ball game is in a live
 * phase, it ends this context, pauses the simulation and sends the game flow back through the
 * in-game transition context.
 */
using Game;
using static GameFramework.Device;
using GameFramework;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for the idle demo, left on any key
    /// </summary>    
    public class IdleContext : GFContext
    {
        public IdleContext(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            AddContextComponent(new AnyKey(new AnyKey.OnAnyKey(OnActive)));
        }

        private void OnActive()
        {
            // Only the Play, Outro, Intro and BetweenHalfInning states react. A key pressed in any
            // other state is ignored and the idle context keeps running.
            if (ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play
                || ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Outro
                || ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Intro
                || ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.BetweenHalfInning)
            {
                ContextMgr.RequestContextEnd();
                ManagerSingleton<SimulationManager>.Instance.SetPause(true);
                ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, 0u, null, true);
            }
        }
    }
}
