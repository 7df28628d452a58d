/*
 * Holds a local profile for one device; after construction, only the save permission and trophy
 * unlocking can change.
 */
namespace GameFramework.Profile
{
    /// <summary>
    /// A profile kept on this machine for one input device.
    /// </summary>
    public class Profile : IProfile
    {
        public Profile(string name, Device device, bool isGuest, bool isSaveEnabled)
        {
            Name = name;
            Device = device;
            IsGuest = isGuest;
            IsSaveEnabled = isSaveEnabled;
            IsLocalProfile = true;
            // Guests start unable to unlock trophies and other profiles start able to.
            CanUnlockTrophies = !isGuest;
        }

        public string Name { get; private set; }

        public Device Device { get; private set; }

        public bool IsGuest { get; private set; }

        public bool IsSaveEnabled { get; set; }

        public bool IsLocalProfile { get; private set; }

        public bool CanUnlockTrophies { get; set; }
    }
}
