/*
 * Holds the HUD's scene references (labels, sprites, panels, animators and mobile layout groups)
 * as inspector-assigned fields for other code to read, and defines two enums that name animator
 * slots and animation ids. Animations report completion by calling OnAnimationCallback with an
 * integer id, which is cast to eAnimationList and raised through OnAnimationFinished to any
 * subscribers. FieldingLayoutConfiguration switches sets of objects on and off as one layout.
 */
using UnityEngine;

namespace Game
{
	public class HUDVariables : MonoBehaviour
	{
		/// <summary>
		/// Members count up from 0 in declaration order; the two Mobile entries are aliases holding
		/// 0 and 1, so they compare equal to CurrentBatterPanel and CurrentPitcherPanel.
		/// </summary>
		public enum eAnimationControllerType
		{
			CurrentBatterPanel,
			CurrentPitcherPanel,
			EventLine0,
			EventLine1,
			EventLine2,
			ScorePanel,
			BoxIcons,
			ScorePanelBottomRightText,
			TopScorePanel,
			CutsceneTopScorePanel,
			CutsceneEventText,
			MobileBatterInfo = CurrentBatterPanel,
			MobilePitcherInfo = CurrentPitcherPanel
		}

		/// <summary>
		/// Ids are grouped in tens per panel, with In ending in 0 and Out ending in 1.
		/// OnAnimationCallback casts these integer values without checking them, so an unlisted id
		/// such as 12 arrives as an unnamed enum value.
		/// </summary>
		public enum eAnimationList
		{
			BatterPanelIn = 10,
			BatterPanelOut = 11,
			PitcherPanelIn = 20,
			PitcherPanelOut = 21,
			EventLine0In = 30,
			EventLine0Out = 31,
			EventLine1In = 40,
			EventLine1Out = 41,
			EventLine2In = 50,
			EventLine2Out = 51,
			ScorePanelIn = 60,
			ScorePanelOut = 61,
			BoxIconsIn = 70,
			BoxIconsOut = 71,
			ScorePanelBottomRightTextIn = 80,
			ScorePanelBottomRightTextOut = 81,
			TopScorePanelIn = 90,
			TopScorePanelOut = 91
		}

		[System.Serializable]
		public class FieldingLayoutConfiguration
		{
			public GameObject[] GameObjectsToActivate = null;
			public GameObject[] GameObjectsToDeactivate = null;

			/// <summary>
			/// Deactivation runs first, so an object listed in both arrays ends up active. Both
			/// arrays must be assigned, and so must every element, or the loops throw.
			/// </summary>
			public void Activate()
			{
				for (int x = 0; x < GameObjectsToDeactivate.Length; ++x)
					GameObjectsToDeactivate[x].SetActive(false);

				for (int x = 0; x < GameObjectsToActivate.Length; ++x)
					GameObjectsToActivate[x].SetActive(true);
			}

			/// <summary>
			/// Only the activate list is switched off; objects that Activate turned off stay off.
			/// </summary>
			public void Deactivate()
			{
				for (int x = 0; x < GameObjectsToActivate.Length; ++x)
					GameObjectsToActivate[x].SetActive(false);
			}
		}

		#region Members

		/// <summary>
		/// Exposed read-only through AnimationController below.
		/// </summary>
		[SerializeField]
		private Animator[] _animationController = null;

		[SerializeField]
		private Animator _mobileBatterInfoAnimatorOverride = null;

		[SerializeField]
		private Animator _mobilePitcherInfoAnimatorOverride = null;

		public UILabel BuildVersion;

		//Cameras info
		public GameObject LeftSideCamera;
		public GameObject RightSideCamera;

		//Scoreboard
		public GameObject ScoreBoard;
		public HUDScoreBoardRow[] ScoreBoardData;

		//Score panel
		public GameObject ScorePanel;
		public GameObject KBox;
		public GameObject CYVERADotComBox;

		public GameObject MapBG;

		public GameObject FirstBaseDot;
		public GameObject SecondBaseDot;
		public GameObject ThirdBaseDot;

		public HUDScorePanelTeam HomeTeam;
		public HUDScorePanelTeam AwayTeam;

		public UILabel CountScore;
		public UILabel InningNum;
		public UILabel InningSuperText;
		public UISprite InningDirection; //Bottom/Top
		public UISprite[] OutDots;

		//Score updater
		public GameObject ScoreUpdater;
		public HUDScorePanelTeam ScoreUpdaterHomeTeam;
		public HUDScorePanelTeam ScoreUpdaterAwayTeam;

		//Achievements
		public GameObject AchievementLock;
		public GameObject AchievementNotifier;
		public UISprite AchievementTeamLogo;
		public UISprite AchievementColor;
		public UILabel RBIChallengeComplete;
		public UILabel Unlocked;
		public UILabel AchievementInfos;

		public GameObject[] EventPanels;
		public UILabel[] EventLabels;

		//Player infos panels
		public PlayerInfos BatterInfos;
		public PlayerInfos PitcherInfos;

		//Off-scene players indicator
		public UISprite OffCameraPlayerTracker;

		//Cutscene
		public UISprite CutsceneTopBlackBar;
		public UISprite CutsceneBottomBlackBar;
		public UILabel CutsceneEventText;
		public UILabel CutsceneScoreText;
		public GameObject CutsceneEventTextGO;
		public GameObject CutsceneScoreUpdater;
		public HUDScorePanelTeam CutsceneScoreUpdaterHomeTeam;
		public HUDScorePanelTeam CutsceneScoreUpdaterAwayTeam;

		public GameObject HudStandardMode;
		public GameObject HudCutsceneMode;
		public GameObject HudCommonMode;

		//MiniMap
		public GameObject MiniMap;
		public Transform[] BaseLocations;
		public GameObject PrefabsContainer;
		public UIRunnerTracker RunnerTrackerPrefab;
		
		/// <summary>
		/// Each element is a separate layout that callers switch with Activate or Deactivate.
		/// </summary>
		public FieldingLayoutConfiguration[] BatterMobileController = null;
		public FieldingLayoutConfiguration[] PitcherMobileController = null;
		public FieldingLayoutConfiguration[] BatterMinimapMobileController = null;
		public FieldingLayoutConfiguration[] MobilePitcherMainLayoutForMinimapController = null;
		public FieldingLayoutConfiguration[] MobilePitcherFieldingLayoutForMinimapController = null;
		public FieldingLayoutConfiguration[] MobilePitcherShootLayoutForMinimapController = null;
		public FieldingLayoutConfiguration[] MobilePitcherAutomaticLayoutForMinimapController = null;

		public GameObject[] BatterMobileBuntControl = null;

		public UISprite[] MobileClassicBuntButton = null;

		#endregion Members

		#region Events

		/// <summary>
		/// Starting with an empty handler means raising the event never hits null, even with no
		/// subscribers.
		/// </summary>
		public event System.Action<eAnimationList> OnAnimationFinished = (a) => { };

		#endregion Events

		#region Properties

		public Animator[] AnimationController { get { return _animationController; } }
		public Animator MobileBatterInfoAnimatorOverride { get { return _mobileBatterInfoAnimatorOverride; } }
		public Animator MobilePitcherInfoAnimatorOverride { get { return _mobilePitcherInfoAnimatorOverride; } }

		#endregion

		/// <summary>
		/// Takes an int so it can be called with a plain integer id; for example, 60 is raised as
		/// ScorePanelIn.
		/// </summary>
		public void OnAnimationCallback(int animationId)
		{
			OnAnimationFinished((eAnimationList)animationId);
		}
	}
}
