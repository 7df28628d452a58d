using GameFramework.Profile;

namespace GameFramework.User
{
    /// <summary>
    /// A person (or the A.I.) playing on one device, with the profile signed in on it.
    /// </summary>
    public class User
    {
        public User(Device device, IProfile profile, bool isMainUser)
        {
            Device = device;
            Profile = profile;
            IsMainUser = isMainUser;
        }

        /// <summary>
        /// Device the user plays with.
        /// </summary>
        public Device Device { get; private set; }

        /// <summary>
        /// Profile signed in on the device (null for the A.I.).
        /// </summary>
        public IProfile Profile { get; private set; }

        /// <summary>
        /// Returns if the user is the one who started the session.
        /// </summary>
        public bool IsMainUser { get; private set; }
    }
}
