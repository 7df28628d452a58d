/*
 * Assembles the game's context managers, all built on the system's AsyncTaskMgr. It links their
 * focus priorities and registers each under a numeric uid. It then sets the game-flow manager as
 * entry point, queues the first session transitions and preloads game-flow contexts. Managers must
 * be constructed before they appear in any AddFocusPriority call.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class GameContextSystem : GFContextSystem
    {
        /// Context managers uids
        public enum ContextMgrUid : uint {
            /// <summary>
            /// Declaration order fixes the uids: values run from 0 up to 7, so eTRCContextMgr is 3
            /// and eDebugMenuContextMgr is 7. Each value is cast to uint when passed to
            /// AddContextMgr.
            /// </summary>
            eGameFlowContextMgr = 0,
            eSessionContextMgr,
            ePopupContextMgr,
            eTRCContextMgr,
            eIdleContextMgr,
            ePauseMenuContextMgr,
            eSaveGameContextMgr,
            eDebugMenuContextMgr,
        }

        public GameContextSystem (Session session)
        {
            // Create instances of context managers
            GameFlowContextMgr = new GameFlowContextMgr(AsyncTaskMgr);
            SessionContextMgr = new SessionContextMgr(AsyncTaskMgr, session);
            IdleContextMgr = new IdleContextMgr(AsyncTaskMgr);
            PauseMenuFlowContextMgr = new PauseMenuFlowContextMgr(AsyncTaskMgr);
            PopupFlowContextMgr = new PopupFlowContextMgr(AsyncTaskMgr);
            TrcFlowContextMgr = new TrcFlowContextMgr(AsyncTaskMgr);
            // Focus links: pause menu takes game flow, popup takes pause menu, and TRC takes both
            // popup and idle. This chains game flow, pause menu, popup and TRC in sequence.
            PauseMenuFlowContextMgr.AddFocusPriority(GameFlowContextMgr);
            PopupFlowContextMgr.AddFocusPriority(PauseMenuFlowContextMgr);
            TrcFlowContextMgr.AddFocusPriority(PopupFlowContextMgr);
            TrcFlowContextMgr.AddFocusPriority(IdleContextMgr);
            // Built after the chain above, and given game flow as its only focus link. It is not
            // linked to the popup or TRC managers.
            SaveGameContextMgr = new SaveGameContextMgr(AsyncTaskMgr);
            SaveGameContextMgr.AddFocusPriority(GameFlowContextMgr);


            // Add context managers
            AddContextMgr((uint)ContextMgrUid.eGameFlowContextMgr,
                          GameFlowContextMgr);
            AddContextMgr((uint)ContextMgrUid.eSessionContextMgr,
                          SessionContextMgr);
            AddContextMgr((uint)ContextMgrUid.eIdleContextMgr,
                          IdleContextMgr);
            AddContextMgr((uint)ContextMgrUid.ePauseMenuContextMgr,
                          PauseMenuFlowContextMgr);
            AddContextMgr((uint)ContextMgrUid.eSaveGameContextMgr, 
                          SaveGameContextMgr);
            AddContextMgr((uint)ContextMgrUid.ePopupContextMgr,
                          PopupFlowContextMgr);
            AddContextMgr((uint)ContextMgrUid.eTRCContextMgr,
                          TrcFlowContextMgr);
            // The debug-menu manager is created inline and kept only by the registration; no
            // property exposes it.
            AddContextMgr((uint)ContextMgrUid.eDebugMenuContextMgr, new DebugMenuContextMgr(AsyncTaskMgr));

            // Set entry point
            SetEntryPoint<GameFlowContextMgr>(1u);

            // The session context holds until the main user's options and progress are loaded, then the player data one
            SessionContextMgr.RequestContextTransition((uint)SessionContextMgr.ContextUid.eSessionContext);
            // The two requests pass SessionContextMgr's own uids, 1 and then 2, in the order they
            // must be processed.
            SessionContextMgr.RequestContextTransition((uint)SessionContextMgr.ContextUid.ePlayerDataContext);
            
            // Preloading is asked for only after all managers are registered and the entry point
            // is set.
            GameFlowContextMgr.PreloadContexts();
        }

        // Context managers
        public GameFlowContextMgr GameFlowContextMgr { get; private set; }
        /// <summary>
        /// All these properties are assigned once, in the constructor, and have private setters.
        /// </summary>
        public SessionContextMgr SessionContextMgr { get; private set; }
        public IdleContextMgr IdleContextMgr { get; private set; }
        public PauseMenuFlowContextMgr PauseMenuFlowContextMgr { get; private set; }
        public SaveGameContextMgr SaveGameContextMgr { get; private set; }
        public PopupFlowContextMgr PopupFlowContextMgr { get; private set; }
        public TrcFlowContextMgr TrcFlowContextMgr { get; private set; }
    }
}
