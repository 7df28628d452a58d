/*
 * The save side of the save-game operations. AccessFile, which Operation.Launch runs on a
 * background task, creates the slot folder if needed and overwrites the file with the first size
 * bytes of the buffer given to the constructor.
 */
using System.IO;

namespace GameFramework.SaveGame {
    public class SaveOperation : Operation {
        private string _title;
        private string _description;
        private int _size;

        public OnSaveOperationCompleted OnSaveOperationCompleted;

        public SaveOperation(string gameIdentifier, GameFramework.Profile.IProfile profile, string filename, string title,
                             string description, int slot, byte[] workBuffer, int size,
                             OnSaveOperationCompleted onSaveOperationCompleted)
            : base(gameIdentifier, profile, filename, slot) {
            _title = title;
            _description = description;
            // The caller's buffer is kept, not copied, so any change made to it before the
            // background write runs ends up in the file.
            InBuffer = workBuffer;
            _size = size;
            OnSaveOperationCompleted = onSaveOperationCompleted;
        }

        public SaveOperation(string gameIdentifier, GameFramework.Profile.IProfile profile, string filename, string title,
                             string description, uint slot, byte[] workBuffer, int size,
                             OnSaveOperationCompleted onSaveOperationCompleted)
            : this(gameIdentifier, profile, filename, title, description, (int) slot, workBuffer, size,
                   onSaveOperationCompleted) {
        }

        public byte[] InBuffer { get; private set; }

        protected override eResult AccessFile() {
            // CreateDirectory does nothing when the folder already exists, and it also creates any
            // missing parent folders.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // FileMode.Create truncates an existing file, so a smaller save leaves no trailing
            // bytes from the previous one.
            using (FileStream stream = new FileStream(FilePath, FileMode.Create, FileAccess.Write)) {
                stream.Write(InBuffer, 0, _size);
            }
            return eResult.Succeeded;
        }
    }
}
