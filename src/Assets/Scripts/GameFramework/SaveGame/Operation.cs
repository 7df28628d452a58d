/*
 * The base of the save-game file operations. Launch runs the subclass's AccessFile on a
 * thread-pool task. Execute, polled by the owner, stores the task's result in Result and calls the
 * completion callback once the task is done. IOException and UnauthorizedAccessException become
 * Failed. Any other exception faults the task, and reading its Result in Execute rethrows it
 * wrapped in an AggregateException.
 */
using System.IO;
using UnityEngine;

namespace GameFramework.SaveGame {
    public abstract class Operation : IOperation {
        public enum eResult {
            Succeeded,
            NotFound,
            Failed,
            Corrupted,
            InvalidUserBuffer,
        }

        private OnOperationCompleted _onOperationCompleted;
        private System.Threading.Tasks.Task<eResult> _fileAccess;

        protected Operation(string gameIdentifier, GameFramework.Profile.IProfile profile, string filename, int slot) {
            Filename = filename;
            // The profile name and the slot number become folder names: slot 2 of file save.dat
            // lands in persistentDataPath/gameIdentifier/profileName/2/save.dat.
            FilePath = Path.Combine(Application.persistentDataPath, gameIdentifier, profile.Name, slot.ToString(), filename);
        }

        public string Filename { get; private set; }

        protected string FilePath { get; private set; }

        public eResult Result { get; private set; }

        public bool Succeeded {
            get { return Result == eResult.Succeeded; }
        }

        public void Launch(OnOperationCompleted onOperationCompleted) {
            _onOperationCompleted = onOperationCompleted;
            _fileAccess = System.Threading.Tasks.Task.Run(() => {
                try {
                    return AccessFile();
                }
                catch (IOException) {
                    return eResult.Failed;
                }
                catch (System.UnauthorizedAccessException) {
                    return eResult.Failed;
                }
            });
        }

        public void Execute() {
            // The task reference is cleared before the callback runs, so the callback fires once
            // per Launch. Calling Execute before Launch does nothing.
            if (_fileAccess != null && _fileAccess.IsCompleted) {
                Result = _fileAccess.Result;
                _fileAccess = null;
                _onOperationCompleted(this);
            }
        }

        // Runs in the background: reads or writes the file and tells how it went.
        protected abstract eResult AccessFile();
    }
}
