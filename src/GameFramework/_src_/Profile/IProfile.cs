namespace GameFramework.Profile
{
    /// <summary>
    /// Creates an interface to a device interface.
    /// </summary>
    public interface IProfile
    {
        /// <summary>
        /// Name of the device.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Enumeration stating what type of device the device is.
        /// </summary>
        Device Device { get; }

        /// <summary>
        /// Returns if the current user is a guest.
        /// </summary>
        bool IsGuest { get; }

        /// <summary>
        /// Returns if the save feature is available. 
        /// </summary>
        bool IsSaveEnabled { get; set; }

        /// <summary>
        /// Returns whether the profile is local to the current console.
        /// </summary>
        bool IsLocalProfile { get; }

        /// <summary>
        /// Returns whether the profile is allowed to receive achievements.
        /// </summary>
        bool CanUnlockTrophies { get; set; }
    }
}
