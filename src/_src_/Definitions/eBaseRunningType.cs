namespace Game
{
    /// <summary>
    /// Class: eBaseRunningType
    ///
    /// Description: Enumerates the different base running types
    /// </summary>
    public enum eBaseRunningType
    {
        /// <summary>
        /// Smart is 0, so a default-initialized value selects Smart.
        /// </summary>
        Smart = 0,
        Classic = 1
    }
}
