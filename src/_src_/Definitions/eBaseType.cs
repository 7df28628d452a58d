namespace Game
{
    /// <summary>
    /// Class: eBaseType
    ///
    /// Description: Enumerates the different base types
    /// </summary>
    public enum eBaseType
    {
        /// <summary>
        /// ke_None is -1 so the bases map to 0 to 3 and ke_Count is 4.
        /// </summary>
        ke_None = -1,
        ke_FirstBase = 0,
        ke_SecondBase,
        ke_ThirdBase,
        ke_HomePlate,
        ke_Count
    }
}
