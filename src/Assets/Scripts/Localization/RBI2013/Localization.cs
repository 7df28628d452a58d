namespace RBI2013.Localization
{
    /// <summary>
    /// The localization table under the name of the RBI 2013 code: the same table as GameFramework.Localization.
    /// </summary>
    public class Localization
    {
        public static GameFramework.Localization.Localization instance
        {
            get { return GameFramework.Localization.Localization.instance; }
        }
    }
}
