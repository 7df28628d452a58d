/*
 * The load side of the save-game operations. AccessFile, which Operation.Launch runs on a
 * background task, reads the whole file at the operation's path into the caller's work buffer. It
 * then copies exactly the bytes read into a fresh OutBuffer. The size given to the constructor
 * caps the file length accepted. Operation.Execute reports the result, after which OutBuffer holds
 * the data.
 */
using System;
using System.IO;

namespace GameFramework.SaveGame {
    public class LoadOperation : Operation {
        private byte[] _workBuffer;
        private int _size;

        public OnLoadOperationCompleted OnLoadOperationCompleted;

        public LoadOperation(string gameIdentifier, GameFramework.Profile.IProfile profile, string filename, int slot,
                             byte[] workBuffer, int size, OnLoadOperationCompleted onLoadOperationCompleted)
            : base(gameIdentifier, profile, filename, slot) {
            _workBuffer = workBuffer;
            _size = size;
            // OutBuffer starts empty, so readers see an empty array rather than null before any
            // load.
            OutBuffer = new byte[0];
            OnLoadOperationCompleted = onLoadOperationCompleted;
        }

        /// <summary>
        /// This overload takes a uint slot and forwards it as an int.
        /// </summary>
        public LoadOperation(string gameIdentifier, GameFramework.Profile.IProfile profile, string filename, uint slot,
                             byte[] workBuffer, int size, OnLoadOperationCompleted onLoadOperationCompleted)
            : this(gameIdentifier, profile, filename, (int) slot, workBuffer, size, onLoadOperationCompleted) {
        }

        // The bytes read from the file by the last load.
        public byte[] OutBuffer { get; private set; }

        protected override eResult AccessFile() {
            // Cleared first so that a NotFound result or a thrown error leaves no data from an
            // earlier load.
            OutBuffer = new byte[0];
            if (!File.Exists(FilePath)) {
                return eResult.NotFound;
            }
            using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read)) {
                // A file longer than the size given to the constructor is rejected before any
                // read.
                if (stream.Length > _size) {
                    return eResult.InvalidUserBuffer;
                }
                int count = 0;
                int read;
                // Read may return fewer bytes than asked for. The loop continues until the full
                // length is in or Read returns 0, and count then holds the bytes actually read.
                while (count < stream.Length && (read = stream.Read(_workBuffer, count, (int) stream.Length - count)) > 0) {
                    count += read;
                }
                byte[] outBuffer = new byte[count];
                // Copying out gives OutBuffer storage of its own, apart from the work buffer.
                Buffer.BlockCopy(_workBuffer, 0, outBuffer, 0, count);
                OutBuffer = outBuffer;
            }
            return eResult.Succeeded;
        }
    }
}
