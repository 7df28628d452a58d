/*
 * Builds the lists of asset bundle paths to load for each stage of the game. The in-game list
 * reads the current game setup from the GlobalData singleton and adds entries in a fixed order:
 * home uniform, away uniform, home font, away font, home player pictures, away player pictures.
 * Uniform entries carry a fallback path built from FallbackUniform. Font and picture entries carry
 * null instead. Each method returns a new list, so callers may change it freely.
 */
using System.Collections.Generic;

namespace Game
{
    public static class BundleUtils
    {
        #region Constants
        public const string kBundleDirectory = @"Assets/_Bundles/";
        public const string kPicturePath = @"TeamAssets/PlayerPictures/";
        public const string kTeamPicturePrefix = @"PPictures_";
        public const string kOriginalTeamIcons = @"OriginalTeams/Original";
        public const string kUpdatedTeamIcons = @"UpdatedTeams/Updated";
        private const string bundleExt = @".unity3d";
        public const eUniform FallbackUniform = eUniform.ARI_away;
        #endregion

        #region Functions
        #region Bundle Objects Functions
        /// <summary>
        /// Always an empty list, so the main menu has no bundles to load.
        /// </summary>
        public static List<BundlePath> GetMainMenuBundles()
        {
            return new List<BundlePath>();
        }


        /// <summary>
        /// A single fixed entry; the string is added straight into a list of BundlePath.
        /// </summary>
        public static List<BundlePath> GetPersistentAssetsBundles()
        {
            var maxItem = 1;
            var bundleObjList = new List<BundlePath>(maxItem);
            bundleObjList.Add(@"PersistentAssets/PersistentAssets.unity3d");
            return bundleObjList;
        }

        /// <summary>
        /// Gives six entries; the starting capacity of 8 only sizes the list.
        /// </summary>
        public static List<BundlePath> GetInGameAssetsBundles(eRosterType rosterType)
        {
            var maxItem = 8;
            var bundleObjList = new List<BundlePath>(maxItem);

            // Joining an enum to a string uses the member name, so this becomes
            // "TeamAssets/Uniforms/ARI_away.unity3d".
            var fallbackFilePath = @"TeamAssets/Uniforms/" + FallbackUniform + BundleUtils.bundleExt;

            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            eUniform homeUniform = gameSetup.GetUniform(TeamSide.Home);
            eUniform awayUniform = gameSetup.GetUniform(TeamSide.Away);

            // The second argument is the path to use in place of this one; both teams share the
            // same fallback.
            bundleObjList.Add(new BundlePath(@"TeamAssets/Uniforms/" + homeUniform + BundleUtils.bundleExt, fallbackFilePath));
            bundleObjList.Add(new BundlePath(@"TeamAssets/Uniforms/" + awayUniform + BundleUtils.bundleExt, fallbackFilePath));

            // The font bundle name comes from each uniform's text info, so two uniforms can map to
            // the same font bundle.
            CYVERAUniformTextInfo uniformTextInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformTextInfo(homeUniform);
            bundleObjList.Add(new BundlePath(@"TeamAssets/Uniforms/Fonts/" + uniformTextInfo.Font + BundleUtils.bundleExt, null));

            uniformTextInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformTextInfo(awayUniform);
            bundleObjList.Add(new BundlePath(@"TeamAssets/Uniforms/Fonts/" + uniformTextInfo.Font + BundleUtils.bundleExt, null));

            // player pictures
            eTeam homeTeam = gameSetup.GetTeam(TeamSide.Home);
            eTeam awayTeam = gameSetup.GetTeam(TeamSide.Away);

            bundleObjList.Add(GetTeamPlayerPicturesBundlePath(homeTeam, rosterType));
            bundleObjList.Add(GetTeamPlayerPicturesBundlePath(awayTeam, rosterType));

            return bundleObjList;
        }

        /// <summary>
        /// Any roster type other than Original uses the Updated folder. Example: Original roster
        /// gives "TeamAssets/PlayerPictures/OriginalTeams/OriginalPPictures_" followed by the team
        /// member name and ".unity3d".
        /// </summary>
        public static BundlePath GetTeamPlayerPicturesBundlePath(eTeam team, eRosterType rosterType)
        {
            string rosterTypeString = rosterType == eRosterType.Original ? kOriginalTeamIcons : kUpdatedTeamIcons;
            return new BundlePath(kPicturePath + rosterTypeString + kTeamPicturePrefix + team + BundleUtils.bundleExt, null);
        }


        #endregion
        #endregion
    }
}
