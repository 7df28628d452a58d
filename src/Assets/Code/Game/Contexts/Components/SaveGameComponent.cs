/*
 * Saves the main user's progress on enter and calls the delegate once the save reports done, or at
 * once when the user has no progress save file. Enter finishes immediately, so the context does
 * not wait for the write; the delegate is the only signal. Leave unhooks the callback so a save
 * finishing later does not call back.
 */
using GFAsyncLib;
using GFContextLib;
using GameFramework.SaveGame;

namespace Game
{
    // Saves the main user's progress when its context is entered and tells when the file is written.
    public class SaveGameComponent : GFContextComponent
    {
        public delegate void OnCompleted();

        private OnCompleted _onCompleted;
        private User _user;

        public SaveGameComponent(OnCompleted onCompleted)
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0))
        {
            _onCompleted = onCompleted;
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            _user = ManagerSingleton<GlobalData>.Instance.Session.MainUser;

            if (_user.SaveFileGameProgress != null)
            {
                _user.SaveFileGameProgress.OnSaveDone += OnSaveDone;
                _user.SaveGameProgressData();
            }
            else
            {
                _onCompleted();
            }
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            if (_user.SaveFileGameProgress != null)
            {
                _user.SaveFileGameProgress.OnSaveDone -= OnSaveDone;
            }
            _user = null;
            return AsyncTaskMgr.DoneInstance;
        }

        private void OnSaveDone(Operation.eResult result, object userData)
        {
            // Unhooked first, so a later save on the same file does not call back again; the save
            // result is not inspected.
            _user.SaveFileGameProgress.OnSaveDone -= OnSaveDone;
            _onCompleted();
        }
    }
}
