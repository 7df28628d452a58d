namespace Game
{
    /// <summary>
    /// Class: eUniformFont
    /// Description: different number fonts depending on the team unifrom
    /// </summary>
    public enum eUniformFont
    {
        /// <summary>
        /// Generic is 0, and Specific1 to Specific10 take the values 1 to 10.
        /// </summary>
        Generic = 0,
        Specific1,
        Specific2,
        Specific3,
        Specific4,
        Specific5,
        Specific6,
        Specific7,
        Specific8,
        Specific9,
        Specific10,
    }
}
