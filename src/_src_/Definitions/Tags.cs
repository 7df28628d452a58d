/*
 * String constants whose values equal their field names, except kUIMainCamera, whose value drops
 * the k prefix.
 */
namespace Game
{
    public static class Tags
    {
        /// <summary>
        /// As const strings these values are copied into calling assemblies at compile time, so
        /// changing one requires rebuilding those callers.
        /// </summary>
        public const string SceneInitialization			= "SceneInitialization";	
        public const string BootstrapInitialization     = "BootstrapInitialization";
        public const string CameraInitialization		= "CameraInitialization";

        public const string kUIMainCamera                = "UIMainCamera";

        public const string UIBackgroundLayer            = "UIBackgroundLayer";

        /// <summary>
        /// The two menu layer tags differ only in their trailing digit.
        /// </summary>
        public const string UIMenuLayer0                 = "UIMenuLayer0";

        public const string UIMenuLayer1                 = "UIMenuLayer1";

        public const string UIPauseMenuLayer             = "UIPauseMenuLayer";

        public const string UIPopupLayer                 = "UIPopupLayer";

        public const string UITRCLayer                   = "UITRCLayer";

        public const string UIIndependantMenuLayer       = "UIIndependantMenuLayer";

        public const string UIIndependantMenu            = "UIIndependantMenu";

        public const string UIScreenWipeMenu             = "UIScreenWipeMenu";

        public const string MainMenusStadium             = "MainMenusStadium";

        public const string ChairSet = "ChairSet";

        public const string NoChair = "NoChair";

        /// <summary>
        /// Crowd material names come in male and female variants.
        /// </summary>
        public const string CrowdMaleMaterial = "CrowdMaleMaterial";

        public const string CrowdFemaleMaterial = "CrowdFemaleMaterial";
    }
}
