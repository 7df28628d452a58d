/*
 * Keeps one user per device: the A.I. user made here and one user for each signed-in profile. The
 * profile collection reports its profiles when ready and on each sign-in or sign-out, and each
 * profile's user replaces any older user on the same device and starts loading its saves. Execute
 * must run every update: it drives the profiles and the users, raises OnReady once the main user
 * is loaded, then applies that user's volumes once the audio manager exists.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Profile;

namespace Game
{
    // The users playing the game: the main user on the keyboard/pad, whose options and progress are saved, the
    // guests on the other pads and the A.I.
    public class Session
    {
        private const string _kGameIdentifier = "RBIBaseball";
        private const int _kMaxSizeKb = 3 * 1024;
        private const Device _kMainDevice = Device.UnityInputDevice1;

        private IProfileCollection _profiles;
        private List<User> _users;
        private bool _volumesApplied;

        /// <summary>
        /// The empty handlers let the events be raised without a null check.
        /// </summary>
        public event Action OnSessionEnded = () => { };
        public event Action OnSessionReset = () => { };
        public event Action OnReady = () => { };

        public Session()
        {
            _users = new List<User>();
            // With no profile, this user keeps no save files and counts as loaded at once.
            _users.Add(new User(_kGameIdentifier, Device.Ai, null, false, null));

            _profiles = ProfileCollectionFactory.Create(_kGameIdentifier, maxSizeKb: _kMaxSizeKb);
            _profiles.OnReady += OnProfilesReady;
            _profiles.OnSignIn += OnSignIn;
            _profiles.OnSignOut += OnSignOut;
            // Users are only added from OnProfilesReady and OnSignIn, so MainUser stays null until
            // one of them runs for the main device.
            _profiles.RetrieveProfiles(_kMainDevice, true);
        }

        public User MainUser { get; private set; }

        // True once the main user's options and progress are loaded.
        public bool IsReady { get; private set; }

        public User FindUser(Device device)
        {
            foreach (User user in _users)
            {
                if (user.Device == device)
                {
                    return user;
                }
            }
            return null;
        }

        public void Execute()
        {
            _profiles.Execute();

            foreach (User user in _users)
            {
                user.Execute();
            }

            // The Contains check keeps a signed-out main user, which MainUser still points to
            // after its removal, from making the session ready again.
            if (!IsReady && MainUser != null && MainUser.IsLoaded && _users.Contains(MainUser))
            {
                IsReady = true;
                _volumesApplied = false;
                OnReady();
            }

            // The volumes wait until the audio manager exists; _volumesApplied was reset at
            // readiness, so each newly ready main user gets its own volumes.
            if (IsReady && !_volumesApplied && ManagerSingleton<AudioScripts>.IsValid())
            {
                ApplyMainUserVolumes();
            }
        }

        private void OnProfilesReady()
        {
            for (int i = 0; i < _profiles.Count; ++i)
            {
                AddUser(_profiles[i]);
            }
        }

        private void OnSignIn(IProfile profile)
        {
            AddUser(profile);
            if (profile.Device == _kMainDevice)
            {
                OnSessionReset();
            }
        }

        private void OnSignOut(IProfile profile)
        {
            User user = FindUser(profile.Device);
            // A sign-out of an older profile on a device that has since signed in a new profile
            // leaves the new user in place.
            if (user != null && user.Profile == profile)
            {
                _users.Remove(user);
                if (user == MainUser)
                {
                    IsReady = false;
                    OnSessionEnded();
                }
            }
        }

        private void AddUser(IProfile profile)
        {
            bool isMainUser = profile.Device == _kMainDevice;
            User user = new User(_kGameIdentifier, profile.Device, profile, isMainUser, ManagerSingleton<GlobalData>.Instance.SaveVersion);

            // Removing the older user keeps one user per device, so FindUser has a single answer.
            User previousUser = FindUser(profile.Device);
            if (previousUser != null)
            {
                _users.Remove(previousUser);
            }
            _users.Add(user);

            if (isMainUser)
            {
                // Execute raises OnReady again once this new main user has loaded.
                IsReady = false;
                MainUser = user;
            }
            user.Load();
        }

        // The main user's saved volumes take effect once they are loaded and the audio is there.
        private void ApplyMainUserVolumes()
        {
            _volumesApplied = true;
            ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume(AudioScripts.VolumeCategory.Music, MainUser.Options.MusicVolumeValue);
            ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume(AudioScripts.VolumeCategory.SFX, MainUser.Options.SfxVolumeValue);
            ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume(AudioScripts.VolumeCategory.VO, MainUser.Options.VoiceVolumeValue);
        }
    }
}
