/*
 * Saves and loads one object of type T through a fixed work buffer, running serialization and
 * deserialization on pool tasks and handing results back by polling. Save writes a version header
 * and a BinaryFormatter payload into the save operation's buffer; the continuation only sets a
 * flag, and the next Execute reports an overflow or passes the buffer to the save file. Load asks
 * the save file to read; its callback starts deserialization, whose continuation stores the object
 * and result for Execute to raise OnLoadDone. Execute must be called repeatedly for any save or
 * load to finish.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GameFramework.SaveGame {
    public class SaveObject<T, VersionType> where T : new() where VersionType : IVersion, new() {
        /// <summary>
        /// Written at the head of every save and compared with each loaded header through
        /// IsCompatible.
        /// </summary>
        public IVersion Version { get; private set; }

        private SaveFile _saveFile;
        private SaveOperation _saveOperation;
        private LoadOperation _loadOperation;
        private SerializeThread _serializeThread;
        /// <summary>
        /// Set by the continuation on a pool thread and read by Execute; _serializeFailed marks a
        /// payload that did not fit the buffer.
        /// </summary>
        private bool _serializeDone;
        private bool _serializeFailed;
        private delegate void SerializeThread(object obj);
        private DeserializeThread _deserializeThread;
        private object _deserializedObject;
        private Operation.eResult _deserializationResult;
        private bool _deserializeDone;
        private delegate void DeserializeThread();
        private object _userData;

        public event Action OnSaveStart = () => { };
        public event Action<Operation.eResult, object> OnSaveDone = (a, b) => { };

        public event Action OnLoadStart = () => { };
        public event Action<T, Operation.eResult, object> OnLoadDone = (a, b, c) => { };
        public event Action OnLoadReadyToEnd = () => { };

        public SaveObject(VersionType version, string filename, int slot, string gameIdentifier, string title,
                          string description, GameFramework.Profile.IProfile profile, byte[] workBuffer, int size,
                          object userData) {
            Version = version;
            _saveFile = new SaveFile(gameIdentifier, profile);
            _saveOperation = new SaveOperation(gameIdentifier, profile, filename, title, description, slot, workBuffer, size,
                                               OnFileSaveDone);
            _loadOperation = new LoadOperation(gameIdentifier, profile, filename, slot, workBuffer, size, OnFileLoadDone);
            _userData = userData;
        }

        public void Execute() {
            // Serialization results are acted on here, on the polling thread; a failed write
            // reports InvalidUserBuffer and the file is never written.
            if (_serializeDone) {
                _serializeDone = false;
                if (_serializeFailed)
                    OnSaveDone(Operation.eResult.InvalidUserBuffer, _userData);
                else
                    _saveFile.Save(_saveOperation);
            }
            if (_deserializeDone) {
                _deserializeDone = false;
                OnLoadDone((T) _deserializedObject, _deserializationResult, _userData);
                _deserializedObject = null;
            }
            _saveFile.Execute();
        }

        public void Save(T obj) {
            OnSaveStart();
            _serializeDone = false;
            _serializeFailed = false;
            _serializeThread = Serialize;
            // The object is serialized on a pool thread, so changes made to it before the task
            // ends may reach the save.
            System.Threading.Tasks.Task.Run(() => _serializeThread(obj)).ContinueWith(OnSerializeDone);
        }

        public void Load() {
            OnLoadStart();
            _saveFile.Load(_loadOperation);
        }

        private void Serialize(object obj) {
            try {
                // A MemoryStream over an existing array cannot grow, so a payload larger than
                // InBuffer throws NotSupportedException and becomes the failure flag; other
                // exceptions are not caught here.
                using (MemoryStream stream = new MemoryStream(_saveOperation.InBuffer)) {
                    // The header goes first so Deserialize can check it before touching the
                    // payload.
                    Version.Serialize(stream);
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, obj);
                    stream.Close();
                }
            }
            catch (System.NotSupportedException) {
                _serializeFailed = true;
            }
        }

        private void OnSerializeDone(IAsyncResult serializeResult) {
            _serializeDone = true;
            ((System.Threading.Tasks.Task) serializeResult).Wait();
            _serializeThread = null;
        }

        private void Deserialize() {
            VersionType loadedVersion = new VersionType();

            MemoryStream stream = new MemoryStream(_loadOperation.OutBuffer);
            try {
                loadedVersion.SetFrom(stream);

                // An incompatible header leaves the object null, which OnDeserializeDone reports
                // as Corrupted when the buffer is non-empty.
                if (Version.IsCompatible(loadedVersion)) {
                    // The file's version rides in the streaming context, so types being restored
                    // can read it.
                    StreamingContext context = new StreamingContext(StreamingContextStates.Other, loadedVersion);
                    BinaryFormatter formatter = new BinaryFormatter(null, context);
                    formatter.Binder = new SaveTypeBinder();
                    _deserializedObject = formatter.Deserialize(stream);
                }
                else {
                    _deserializedObject = null;
                }
            }
            catch (Exception) {
                _deserializedObject = null;
            }
            finally {
                if (stream != null)
                    stream.Dispose();
            }
        }

        private void OnDeserializeDone(IAsyncResult deserializeResult) {
            ((System.Threading.Tasks.Task) deserializeResult).Wait();
            _deserializeThread = null;
            Operation.eResult result = _loadOperation.Result;
            // A null object means unreadable data: a non-empty buffer gives Corrupted, an empty
            // one InvalidUserBuffer, and a fresh T replaces it so OnLoadDone never receives null.
            if (_deserializedObject == null) {
                if (_loadOperation.OutBuffer.Length > 0)
                    result = Operation.eResult.Corrupted;
                else
                    result = Operation.eResult.InvalidUserBuffer;
                _deserializedObject = new T();
            }

            _deserializationResult = result;
            _deserializeDone = true;
        }

        private void OnFileSaveDone(SaveOperation saveOperation) {
            if (OnSaveDone != null) {
                OnSaveDone(saveOperation.Result, _userData);
            }
        }

        private void OnFileLoadDone(LoadOperation loadOperation) {
            if (OnLoadDone != null) {
                Operation.eResult result = loadOperation.Result;
                // A failed read skips deserialization and reports the operation's own result with
                // a fresh T.
                if (loadOperation.Succeeded) {
                    _deserializeThread = Deserialize;
                    System.Threading.Tasks.Task.Run(() => _deserializeThread()).ContinueWith(OnDeserializeDone);
                }
                else {
                    OnLoadDone(new T(), result, _userData);
                }
            }
        }

        /// <summary>
        /// Raises OnSaveDone with InvalidUserBuffer and no user data, without touching the save
        /// file.
        /// </summary>
        public void SendSaveOperationCallback() {
            if (OnSaveDone != null) {
                OnSaveDone(Operation.eResult.InvalidUserBuffer, null);
            }
        }

        public void DispatchLoadReadyToEnd() {
            OnLoadReadyToEnd();
        }

        // A save file holds the game's own types alone: a file that names any other type is corrupted.
        private sealed class SaveTypeBinder : SerializationBinder {
            public override Type BindToType(string assemblyName, string typeName) {
                // assemblyName is ignored and the lookup uses only T's assembly; the exception
                // lands in Deserialize's catch, so the load ends as Corrupted.
                Type type = typeof(T).Assembly.GetType(typeName);
                if (type == null || type.IsGenericType)
                    throw new SerializationException("A save file cannot hold " + typeName);
                return type;
            }
        }
    }
}
