using Game.SaveGame;
using GameFramework;
using GameFramework.Profile;
using GameFramework.SaveGame;

namespace Game
{
    // A user of the game: the options and the progress of the profile playing on a device, and their save files.
    public class User : GameFramework.User.User
    {
        private const string _kOptionsFilename = "Options.sav";
        private const string _kGameProgressFilename = "GameProgress.sav";
        private const int _kOptionsBufferSize = 4 * 1024;
        private const int _kGameProgressBufferSize = 2 * 1024 * 1024; // a full season with its 162 games of statistics takes about 0.5 MB
        private const int _kSlot = 0;

        private bool _optionsLoaded;
        private bool _gameProgressLoaded;

        public User(string gameIdentifier, Device device, IProfile profile, bool isMainUser, Version saveVersion)
            : base(device, profile, isMainUser)
        {
            Options = new Options();
            GameProgress = new GameProgress();

            if (profile != null && profile.IsSaveEnabled)
            {
                SaveFileOptions = new SaveObject<Options, Version>(saveVersion, _kOptionsFilename, _kSlot, gameIdentifier,
                    "Options", "Options of " + profile.Name, profile, new byte[_kOptionsBufferSize], _kOptionsBufferSize, this);
                SaveFileOptions.OnLoadDone += OnOptionsLoaded;

                SaveFileGameProgress = new SaveObject<GameProgress, Version>(saveVersion, _kGameProgressFilename, _kSlot, gameIdentifier,
                    "Game progress", "Season, postseason and achievements of " + profile.Name, profile,
                    new byte[_kGameProgressBufferSize], _kGameProgressBufferSize, this);
                SaveFileGameProgress.OnLoadDone += OnGameProgressLoaded;
            }
            else
            {
                _optionsLoaded = true;
                _gameProgressLoaded = true;
            }
        }

        public Options Options { get; private set; }

        public GameProgress GameProgress { get; private set; }

        // The save files: null when the profile keeps no saves.
        public SaveObject<Options, Version> SaveFileOptions { get; private set; }

        public SaveObject<GameProgress, Version> SaveFileGameProgress { get; private set; }

        // True once the options and the progress were read from the save files (or fresh ones made).
        public bool IsLoaded
        {
            get { return _optionsLoaded && _gameProgressLoaded; }
        }

        public void Load()
        {
            if (SaveFileOptions != null)
            {
                _optionsLoaded = false;
                _gameProgressLoaded = false;
                SaveFileOptions.Load();
                SaveFileGameProgress.Load();
            }
        }

        public void Execute()
        {
            if (SaveFileOptions != null)
            {
                SaveFileOptions.Execute();
                SaveFileGameProgress.Execute();
            }
        }

        public void SaveOptionsData()
        {
            if (SaveFileOptions != null)
            {
                SaveFileOptions.Save(Options);
            }
        }

        public void SaveGameProgressData()
        {
            if (SaveFileGameProgress != null)
            {
                SaveFileGameProgress.Save(GameProgress);
            }
        }

        // A missing or unreadable file gives fresh options.
        private void OnOptionsLoaded(Options options, Operation.eResult result, object userData)
        {
            Options = options;
            _optionsLoaded = true;
        }

        // A missing or unreadable file gives a fresh progress.
        private void OnGameProgressLoaded(GameProgress gameProgress, Operation.eResult result, object userData)
        {
            GameProgress = gameProgress;
            _gameProgressLoaded = true;
        }
    }
}
