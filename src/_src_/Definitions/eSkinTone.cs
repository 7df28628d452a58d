namespace Game
{
    /// <summary>
    /// Class: eSkinTone
    /// Description: skin tone types.
    /// </summary>
    public enum eSkinTone 
    {
        /// <summary>
        /// Caucasian is 0 and Count is 5; there is no None.
        /// </summary>
        Caucasian = 0,
        Hispanic,
        Black,
        Asian,
        DarkerHispanic,
        Count
    }
}
