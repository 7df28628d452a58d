using System;
using System.Collections.Generic;

namespace GameFramework.Profile
{
    /// <summary>
    /// The profiles of the local input devices. The main device gets the machine's profile, which keeps the saves;
    /// the other devices play as guests.
    /// </summary>
    public class ProfileCollection : IProfileCollection
    {
        private List<IProfile> _profiles;

        public event Action OnReady = () => { };
        public event Action<IProfile> OnSignIn = (profile) => { };
        public event Action<IProfile> OnSignOut = (profile) => { };
        public event Action OnStorageSelectionFailure = () => { };

        public ProfileCollection()
        {
            _profiles = new List<IProfile>();
        }

        public IProfile this[int i]
        {
            get { return _profiles[i]; }
        }

        public int Count
        {
            get { return _profiles.Count; }
        }

        public bool IsReady { get; private set; }

        public void Dispose()
        {
            _profiles.Clear();
            IsReady = false;
        }

        public void Execute()
        {
            // Local profiles are all known once retrieved: none signs in or out afterwards.
        }

        public void RetrieveProfiles(Device mainDevice, bool saveGameAllowed)
        {
            _profiles.Clear();
            _profiles.Add(new Profile(GetProfileName(mainDevice), mainDevice, false, saveGameAllowed));
            for (Device device = Device.UnityInputDevice1; device < Device.LocalUserCount; ++device)
            {
                if (device != mainDevice)
                {
                    _profiles.Add(new Profile(GetProfileName(device), device, true, false));
                }
            }

            IsReady = true;
            OnReady();
        }

        private static string GetProfileName(Device device)
        {
            return "Player " + ((int)device + 1);
        }
    }
}
