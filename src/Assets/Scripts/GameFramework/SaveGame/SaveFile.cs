/*
 * Serializes save and load requests so that only one runs at a time, and refuses a second request
 * for a filename whose hash is already pending. A new request is queued, and it is launched at
 * once if nothing is running. Otherwise Execute, which must be called repeatedly, either advances
 * the running operation or starts the next queued one. When an operation reports completion, its
 * filename hash is freed, its own completion callback is invoked and the running slot is cleared.
 */
using System.Collections.Generic;

namespace GameFramework.SaveGame {
    public class SaveFile {
        private HashSet<int> _pendingFiles;
        private IOperation _operation;

        public SaveFile(string gameIdentifier, GameFramework.Profile.IProfile profile) {
            PendingOperations = new Queue<Operation>();
            _pendingFiles = new HashSet<int>();
        }

        public bool Save(SaveOperation operation) {
            return EnqueueOperation(operation);
        }

        public bool Load(LoadOperation operation) {
            return EnqueueOperation(operation);
        }

        public void Execute() {
            if (_operation != null) {
                _operation.Execute();
            }
            else {
                LaunchNextOperation();
            }
        }

        private bool EnqueueOperation(Operation operation) {
            int hash = operation.Filename.GetHashCode();
            // Add returns false for a hash that is already present, so a duplicate is not queued
            // and Save or Load returns false; the idle check below still runs.
            bool added = _pendingFiles.Add(hash);
            if (added) {
                PendingOperations.Enqueue(operation);
            }
            if (_operation == null) {
                LaunchNextOperation();
            }
            return added;
        }

        private void LaunchNextOperation() {
            if (PendingOperations.Count > 0) {
                _operation = PendingOperations.Dequeue();
                _operation.Launch(OnOperationCompleted);
            }
        }

        private void OnOperationCompleted(Operation operation) {
            _pendingFiles.Remove(operation.Filename.GetHashCode());
            if (operation is SaveOperation) {
                SaveOperation saveOperation = (SaveOperation) operation;
                saveOperation.OnSaveOperationCompleted(saveOperation);
            }
            else if (operation is LoadOperation) {
                LoadOperation loadOperation = (LoadOperation) operation;
                loadOperation.OnLoadOperationCompleted(loadOperation);
            }

            _operation = null;
        }

        private Queue<Operation> PendingOperations { get; set; }
    }
}
