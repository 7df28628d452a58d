/*
 * Builds UI screen views from screen IDs. CreateScreenFromID first checks that the ID has a prefab
 * name in screenInfos. RetrievePrefab then gets that prefab, either by Resources.Load or by tag
 * lookup in PrefabCollection. The matching view type is constructed from the screen ID, the prefab
 * and the parent object. Each new view is also stored in a static property for its kind, so the
 * class holds at most one reference per property. DestroyScreenFromID only clears that reference,
 * so the view's own Destroy must be called separately, as UIScreenViewMgr.DestroyScreen does
 * before calling it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Create and sets values and screens to data structures.  
	// </summary>
	// -----------------------------------------------------------------------
	public class UIScreenFactory
	{
		/// <summary>
		/// Static holder of the prefab name for each screen, used by the RetrievePrefab function
		/// </summary>
		private static Dictionary<UIScreenID, string> screenInfos = new Dictionary<UIScreenID, string>() {
						{UIScreenID.eInitialLoading, "LoadingPrefab"},
						{UIScreenID.eStartMenu, "StartMenuPrefab"},
						{UIScreenID.eMainMenu, "MainMenuPrefab"},
						{UIScreenID.eLoading, "LoadingPrefab"},
						{UIScreenID.eMobileTeamSelectionPart1, "TeamSelectionPart1ForMobilePrefab"},
						{UIScreenID.eMobileTeamSelectionPart2, "TeamSelectionPart2ForMobilePrefab"},
						{UIScreenID.eTeamSelection, "TeamSelectionPrefab"},
						{UIScreenID.eHUD, "HUDPrefab"},
						{UIScreenID.eMobileChooseControls, "MobileChooseControlsPrefab"},
						{UIScreenID.eLoadingMenus, "LoadingPrefab"},
						{UIScreenID.ePauseMenu, "PauseMenuPrefab"},
						{UIScreenID.eOptions, "OptionsPrefabForMobile"},
						{UIScreenID.ePlayerSubstitution, "PlayerSubstitutionPrefab"},
						{UIScreenID.eCalendar, "CalendarPrefab"},
						{UIScreenID.eSeasonStanding, "SeasonStandingPrefab"},
						{UIScreenID.eLeaderboard, "LeaderboardPrefab"},
						{UIScreenID.eControls, "ControlsPrefab"},
						{UIScreenID.eMobileControlsChoice, "MobileControlsChoicePrefab"},
						{UIScreenID.eMobileControlsDetails, "MobileControlsDetailsPrefab"},
						{UIScreenID.eCredits, "CreditsPrefab"},
						{UIScreenID.eGenericPopup, "GenericPopupPrefab"},
						{UIScreenID.eTrc, "TrcPrefab"},
						{UIScreenID.eNewsPaper, "NewsPaperPrefab"},
						{UIScreenID.ePostSeason, "PostSeasonPrefab"},
						{UIScreenID.eXbla, "XblaMainMenuPrefab"},
						{UIScreenID.eLegalScreen, "LegalScreenPrefab"},
						{UIScreenID.eUpsellScreen, "UpSellPrefab"}
				};

		/// <summary>
		/// Each of these static properties is set only by CreateScreenFromID and reset to null only
		/// by DestroyScreenFromID. Creating the same ID again overwrites the stored reference and
		/// leaves the earlier view untouched.
		/// </summary>
		public static StartMenuView StartMenuViewInstance { get; private set; }

		public static MainMenuView MainMenuViewInstance { get; private set; }

		public static LoadingView InitialLoadingViewInstance { get; private set; }

		public static LoadingView LoadingViewInstance { get; private set; }

		public static LoadingView LoadingMenusViewInstance { get; private set; }

		public static TeamSelectionView TeamSelectionViewInstance { get; private set; }

		public static PostSeasonView PostSeasonViewInstance { get; private set; }

		public static HUDView HUDMenuViewInstance { get; private set; }

		public static PauseMenuView PauseMenuViewInstance { get; private set; }

		public static OptionsView OptionsViewInstance { get; private set; }

		public static PlayerSubstitutionView PlayerSubstitutionViewInstance { get; private set; }

		public static CalendarView CalendarViewInstance { get; private set; }

		public static SeasonStandingView SeasonStandingViewInstance { get; private set; }

		public static LeaderboardView LeaderboardViewInstance { get; private set; }

		public static ControlsView ControlsViewInstance { get; private set; }

		public static MobileControlChoiceView MobileControlChoiceViewInstance { get; private set; }

		public static MobileControlsDetailsView MobileControlsDetailsViewInstance { get; private set; }

		public static CreditsView CreditsViewInstance { get; private set; }

		public static GenericPopupView GenericPopupViewInstance { get; private set; }

		public static TrcView TrcViewInstance { get; private set; }

		public static NewsPaperView NewsPaperViewInstance { get; private set; }

		public static XblaMainMenuView XblaMainMenuViewInstance { get; private set; }

		//Mobile Actives
		public static MobileChooseControlsView MobileChooseControlsMenuViewInstance { get; private set; }

		public static MobileTeamSelectionPart1View MobileTeamSelectionPart1ViewInstance { get; private set; }

		public static MobileTeamSelectionPart2View MobileTeamSelectionPart2ViewInstance { get; private set; }

		public static LegalScreenView LegalScreenViewInstance { get; private set; }

		public static UpsellScreenView UpsellScreenViewInstance { get; private set; }

		/// <summary>
		/// Returns the new view, or null for an ID missing from screenInfos or from the switch
		/// below. destObj is handed to the view constructor, which parents the instantiated prefab
		/// under it. Adding a screen needs a screenInfos entry, a case here, a case in
		/// DestroyScreenFromID and a static property.
		/// </summary>
		public static UIScreenView CreateScreenFromID(UIScreenID screenId, GameObject destObj)
		{

			// This check must stay before RetrievePrefab, because that method indexes screenInfos
			// directly and would throw KeyNotFoundException for an unlisted ID.
			if (!screenInfos.ContainsKey(screenId))
			{
				return null;
			}

			// The result is passed on to the constructor as is, including when no prefab was found
			// by either lookup.
			UnityEngine.Object obj = RetrievePrefab(screenId);

			switch (screenId)
			{
				case UIScreenID.eStartMenu:
					StartMenuViewInstance = new StartMenuView(screenId, obj, destObj);
					return StartMenuViewInstance;
				case UIScreenID.eMainMenu:
					MainMenuViewInstance = new MainMenuView(screenId, obj, destObj);
					return MainMenuViewInstance;
				case UIScreenID.eInitialLoading:
					// All three loading screens share "LoadingPrefab" and the LoadingView type,
					// but each is stored in its own property. Only eLoading passes true as the
					// last argument.
					InitialLoadingViewInstance = new LoadingView(screenId, obj, destObj, false);
					return InitialLoadingViewInstance;
				case UIScreenID.eLoading:
					LoadingViewInstance = new LoadingView(screenId, obj, destObj, true);
					return LoadingViewInstance;
				case UIScreenID.eLoadingMenus:
					LoadingMenusViewInstance = new LoadingView(screenId, obj, destObj, false);
					return LoadingMenusViewInstance;
				case UIScreenID.eTeamSelection:
					TeamSelectionViewInstance = new TeamSelectionView(screenId, obj, destObj);
					return TeamSelectionViewInstance;
				case UIScreenID.eHUD:
					HUDMenuViewInstance = new HUDView(screenId, obj, destObj);
					return HUDMenuViewInstance;
				case UIScreenID.eMobileChooseControls:
					MobileChooseControlsMenuViewInstance = new MobileChooseControlsView(screenId, obj, destObj);
					return MobileChooseControlsMenuViewInstance;
				case UIScreenID.ePauseMenu:
					PauseMenuViewInstance = new PauseMenuView(screenId, obj, destObj);
					return PauseMenuViewInstance;
				case UIScreenID.eOptions:
					OptionsViewInstance = new OptionsView(screenId, obj, destObj);
					return OptionsViewInstance;
				case UIScreenID.ePlayerSubstitution:
					PlayerSubstitutionViewInstance = new PlayerSubstitutionView(screenId, obj, destObj);
					return PlayerSubstitutionViewInstance;
				case UIScreenID.eCalendar:
					CalendarViewInstance = new CalendarView(screenId, obj, destObj);
					return CalendarViewInstance;
				case UIScreenID.eSeasonStanding:
					SeasonStandingViewInstance = new SeasonStandingView(screenId, obj, destObj);
					return SeasonStandingViewInstance;
				case UIScreenID.eLeaderboard:
					LeaderboardViewInstance = new LeaderboardView(screenId, obj, destObj);
					return LeaderboardViewInstance;
				case UIScreenID.eControls:
					ControlsViewInstance = new ControlsView(screenId, obj, destObj);
					return ControlsViewInstance;
				case UIScreenID.eMobileControlsChoice:
					MobileControlChoiceViewInstance = new MobileControlChoiceView(screenId, obj, destObj);
					return MobileControlChoiceViewInstance;
				case UIScreenID.eMobileControlsDetails:
					MobileControlsDetailsViewInstance = new MobileControlsDetailsView(screenId, obj, destObj);
					return MobileControlsDetailsViewInstance;
				case UIScreenID.eCredits:
					CreditsViewInstance = new CreditsView(screenId, obj, destObj);
					return CreditsViewInstance;
				case UIScreenID.eGenericPopup:
					GenericPopupViewInstance = new GenericPopupView(screenId, obj, destObj);
					return GenericPopupViewInstance;
				case UIScreenID.eTrc:
					TrcViewInstance = new TrcView(screenId, obj, destObj);
					return TrcViewInstance;
				case UIScreenID.eLegalScreen:
					LegalScreenViewInstance = new LegalScreenView(screenId, obj, destObj);
					return LegalScreenViewInstance;
				case UIScreenID.eNewsPaper:
					NewsPaperViewInstance = new NewsPaperView(screenId, obj, destObj);
					return NewsPaperViewInstance;
				case UIScreenID.ePostSeason:
					PostSeasonViewInstance = new PostSeasonView(screenId, obj, destObj);
					return PostSeasonViewInstance;
				case UIScreenID.eUpsellScreen:
					UpsellScreenViewInstance = new UpsellScreenView(screenId, obj, destObj);
					return UpsellScreenViewInstance;
				case UIScreenID.eXbla:
					XblaMainMenuViewInstance = new XblaMainMenuView(screenId, obj, destObj);
					return XblaMainMenuViewInstance;
				case UIScreenID.eMobileTeamSelectionPart1:
					MobileTeamSelectionPart1ViewInstance = new MobileTeamSelectionPart1View(screenId, obj, destObj);
					return MobileTeamSelectionPart1ViewInstance;
				case UIScreenID.eMobileTeamSelectionPart2:
					MobileTeamSelectionPart2ViewInstance = new MobileTeamSelectionPart2View(screenId, obj, destObj);
					return MobileTeamSelectionPart2ViewInstance;
				// Reached only if an ID is added to screenInfos without a case here. With the
				// current table, all 27 keys have a case.
				default:
					return null;
			}
		}

		/// <summary>
		/// Only drops the static reference for the ID; it does not destroy the view or its
		/// GameObject. Unknown IDs fall to the default case and change nothing.
		/// </summary>
		public static void DestroyScreenFromID(UIScreenID screenId)
		{
			switch (screenId)
			{
				case UIScreenID.eStartMenu:
					StartMenuViewInstance = null;
					break;
				case UIScreenID.eMainMenu:
					MainMenuViewInstance = null;
					break;
				case UIScreenID.eInitialLoading:
					InitialLoadingViewInstance = null;
					break;
				case UIScreenID.eLoading:
					LoadingViewInstance = null;
					break;
				case UIScreenID.eLoadingMenus:
					LoadingMenusViewInstance = null;
					break;
				case UIScreenID.eMobileChooseControls:
					MobileChooseControlsMenuViewInstance = null;
					break;
				case UIScreenID.eTeamSelection:
					TeamSelectionViewInstance = null;
					break;
				case UIScreenID.eHUD:
					HUDMenuViewInstance = null;
					break;
				case UIScreenID.ePauseMenu:
					PauseMenuViewInstance = null;
					break;
				case UIScreenID.eOptions:
					OptionsViewInstance = null;
					break;
				case UIScreenID.ePlayerSubstitution:
					PlayerSubstitutionViewInstance = null;
					break;
				case UIScreenID.eCalendar:
					CalendarViewInstance = null;
					break;
				case UIScreenID.eSeasonStanding:
					SeasonStandingViewInstance = null;
					break;
				case UIScreenID.eLeaderboard:
					LeaderboardViewInstance = null;
					break;
				case UIScreenID.eControls:
					ControlsViewInstance = null;
					break;
				case UIScreenID.eMobileControlsChoice:
					MobileControlChoiceViewInstance = null;
					break;
				case UIScreenID.eMobileControlsDetails:
					MobileControlsDetailsViewInstance = null;
					break;
				case UIScreenID.eCredits:
					CreditsViewInstance = null;
					break;
				case UIScreenID.eGenericPopup:
					GenericPopupViewInstance = null;
					break;
				case UIScreenID.eTrc:
					TrcViewInstance = null;
					break;
				case UIScreenID.eLegalScreen:
					LegalScreenViewInstance = null;
					break;
				case UIScreenID.eNewsPaper:
					NewsPaperViewInstance = null;
					break;
				case UIScreenID.ePostSeason:
					PostSeasonViewInstance = null;
					break;
				case UIScreenID.eUpsellScreen:
					UpsellScreenViewInstance = null;
					break;
				case UIScreenID.eXbla:
					XblaMainMenuViewInstance = null;
					break;
				case UIScreenID.eMobileTeamSelectionPart1:
					MobileTeamSelectionPart1ViewInstance = null;
					break;
				case UIScreenID.eMobileTeamSelectionPart2:
					MobileTeamSelectionPart2ViewInstance = null;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Precondition: screenId must be a key in screenInfos, or the indexer throws;
		/// CreateScreenFromID checks this before calling.
		/// </summary>
		private static UnityEngine.Object RetrievePrefab(UIScreenID screenId)
		{
			string prefabResourceName = screenInfos[screenId];
			UnityEngine.Object prefab = null;

			// here you can specify whether a prefab is loaded from the resources or
			// taken from the prefab collection
			switch (screenId)
			{
				//these prefabs are loaded from the resources
				case UIScreenID.eMobileControlsChoice:
				// The seven IDs in this case group are loaded by resource path. All other IDs go
				// through the tag lookup in the default case.
				case UIScreenID.eMobileControlsDetails:
				case UIScreenID.eMobileChooseControls:
				case UIScreenID.eMobileTeamSelectionPart1:
				case UIScreenID.eMobileTeamSelectionPart2:
				case UIScreenID.eTeamSelection:
				case UIScreenID.eOptions:
					// For eTeamSelection, the path is UIConfig.uiPrefabPath followed directly by
					// "TeamSelectionPrefab".
					prefab = LoadPrefab(prefabResourceName);
					break;
				default:
					// Every ID not listed above is resolved by the tag derived from its prefab
					// name. For example, eHUD looks for objects tagged "UIHUDPrefab".
					prefab = FindPrefab(prefabResourceName);
					break;
			}
			return prefab;
		}

		private static UnityEngine.Object LoadPrefab(string prefabName)
		{
			// The path is a plain concatenation with nothing inserted between the parts, so any
			// folder separator must already end uiPrefabPath. Resources.Load returns null when no
			// asset exists at the path.
			return UnityEngine.Resources.Load(UIConfig.uiPrefabPath + prefabName);
		}

		private static string GetTagFromName(string prefabName)
		{

			// Adds the fixed "UI" prefix, so "CreditsPrefab" becomes "UICreditsPrefab". Because
			// the three loading IDs share a prefab name, they all resolve to the same tag,
			// "UILoadingPrefab".
			return "UI" + prefabName;
		}

		private static UnityEngine.Object FindPrefab(string prefabName)
		{
			string tag = GetTagFromName(prefabName);
			// All objects carrying the tag are collected; only the first is used below.
			ReadOnlyCollection<UnityEngine.Object> prefabs = PrefabCollection.Instance.FindAllWithTag(tag);

			UnityEngine.Object obj = null;
			// With no match, obj stays null and is returned as such. With several matches, the one
			// at index 0 wins, so tags should be unique per prefab.
			if (prefabs.Count > 0)
			{
				obj = prefabs[0];
			}
			return obj;
		}


	}
}
