namespace GameFramework.Profile
{
    /// <summary>
    /// Creates the profile collection of the platform.
    /// </summary>
    public static class ProfileCollectionFactory
    {
        /// <summary>
        /// Creates the profile collection of a game. The local profiles keep their saves on the machine's disk,
        /// which has no per-game identifier or storage reservation to make.
        /// </summary>
        /// <param name="gameIdentifier">Identifier of the game whose saves the profiles hold.</param>
        /// <param name="maxSizeKb">Storage the game may use, in kilobytes.</param>
        public static IProfileCollection Create(string gameIdentifier, int maxSizeKb)
        {
            return new ProfileCollection();
        }
    }
}
