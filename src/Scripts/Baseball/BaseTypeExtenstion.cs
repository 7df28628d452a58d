namespace Game
{
    /// <summary>
    /// Conversions between bases and throw locations (the bases share their values with the first throw locations).
    /// </summary>
    public static class BaseTypeExtenstion
    {
        public static eThrowLocation GetThrowLocation(this eBaseType baseType)
        {
            return (eThrowLocation)baseType;
        }
    }

    public static class ThrowLocationExtension
    {
        public static bool IsBase(this eThrowLocation throwLocation)
        {
            return throwLocation >= eThrowLocation.ke_FirstBase && throwLocation <= eThrowLocation.ke_HomePlate;
        }

        public static eBaseType GetBase(this eThrowLocation throwLocation)
        {
            return throwLocation.IsBase() ? (eBaseType)throwLocation : eBaseType.ke_None;
        }
    }
}
