using System;

namespace GameFramework.Profile
{
    /// <summary>
    /// RetrieveProfiles starts gathering profiles and Execute advances that work; OnReady and
    /// IsReady report when it has finished. Dispose releases the collection's resources.
    /// </summary>
    public interface IProfileCollection : IDisposable
    {
        /// <summary>
        /// Event triggered when the command has finished.
        /// </summary>
        event Action OnReady;

        /// <summary>
        /// Event triggered when a player signed-in.
        /// </summary>
        event Action<IProfile> OnSignIn;

        /// <summary>
        /// Event triggered when a player signed-out.
        /// </summary>
        event Action<IProfile> OnSignOut;

        /// <summary>
        /// Event triggered when a failure happens while switching active storage device.
        /// </summary>
        event Action OnStorageSelectionFailure;

        /// <summary>
        /// Property to get the busy player at a specific index.
        /// </summary>
        /// <param name="i">Index of the busy player.</param>
        /// <returns>Returns the busy player.</returns>
        IProfile this[int i]
        {
            // Indices run from 0 to Count - 1; out-of-range handling is left to the implementer.
            get;
        }

        /// <summary>
        /// Return the number of device.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Property about the state of the collection.
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// Method to delete the resources.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Method to update the state of the system.
        /// </summary>
        void Execute();

        /// <summary>
        /// Method to retrive the savegame savegames.
        /// </summary>
        void RetrieveProfiles(Device mainDevice, bool saveGameAllowed);
    }
}
