/*
 * Runs a save game component as a plain context and ends itself once that component reports
 * completion through the callback.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// Context for Save game
    /// </summary>    
    public class SaveGameContext : GFContext
    {
        private SaveGameComponent _saveGame;

        public SaveGameContext(GFAsyncTaskMgr asyncTaskMgr)
            : base(asyncTaskMgr)
        {
            _saveGame = new SaveGameComponent(new SaveGameComponent.OnCompleted(OnCompleted));
            AddContextComponent(_saveGame);
        }

        public void Save()
        {
        }

        private void OnCompleted()
        {
            // Ending this context is the only reaction to completion.
            ContextMgr.RequestContextEnd();
        }
    }
}
