/*
 * Holds the Inspector-assigned references for a calendar screen (header, date grid, prompts,
 * mobile layout and animators) and exposes them to other code through read-only properties. It
 * also turns integer animation callbacks into typed events. Callers read the references and
 * subscribe to OnAnimationFinished; OnAnimationCallback receives an animation's integer id and
 * raises that event with the matching eAnimationList member. The component keeps no other state.
 */
namespace Game
{
	using UnityEngine;

	public class CalendarVariables : MonoBehaviour
	{
		#region ENUMS

		/// <summary>
		/// Members carry implicit values 0 to 4 in declaration order, so inserting or reordering
		/// members changes the number stored for every member after that point.
		/// </summary>
		public enum eAnimationControllerType
		{
			FrontPanel,
			LeftPanel,
			RightPanel,

			MobileGenericSection,
			MobileCenterSection
		}

		/// <summary>
		/// Values are explicit and grouped: general screen animations from 0, left-panel animations
		/// from 500 and right-panel animations from 510. OnAnimationCallback casts raw ints
		/// straight to this enum, so renumbering a member changes which member an incoming id
		/// resolves to.
		/// </summary>
		public enum eAnimationList
		{
			Intro	= 0,
			Outro	= 1,
			Initial	= 2,

			LeftPanelIntro			= 500,
			LeftPanelOutro			= 501,
			LeftPanelIdle			= 502,
			LeftPanelStatic			= 503,
			LeftPanelReadyIntro		= 504,
			LeftPanelReadyOutro		= 505,

			RightPanelIntro			= 510,
			RightPanelOutro			= 511,
			RightPanelIdle			= 512,
			RightPanelStatic		= 513,
			RightPanelReadyIntro	= 514,
			RightPanelReadyOutro	= 515
		}

		#endregion
		#region VARIABLES: private members

		/// <summary>
		/// Every field defaults to null and is filled in the Inspector, so any reference left
		/// unassigned is returned as null by its property.
		/// </summary>
		[Header("Header References")]
		[SerializeField] private PlatformDependentAtlas _promptAtlas = null;
		[SerializeField] private UILabel _screenTitle = null;
		[SerializeField] private UISprite _screenTitleIcon = null;
		[SerializeField] private UILabel _homeLabel = null;
		[SerializeField] private UISprite _homeBG = null;
		[SerializeField] private UILabel _roadLabel = null;
		[SerializeField] private UISprite _roadBG = null;

		[Header("Date Section References")]
		[SerializeField] private GameObject _dayPrefab = null;
		[SerializeField] private Transform _daySection = null;
		[SerializeField] private UILabel _monthLabel = null;
		/// <summary>
		/// The seven weekday labels run from Sunday to Saturday.
		/// </summary>
		[SerializeField] private UILabel _sundayLabel = null;
		[SerializeField] private UILabel _mondayLabel = null;
		[SerializeField] private UILabel _tuesdayLabel = null;
		[SerializeField] private UILabel _wednesdayLabel = null;
		[SerializeField] private UILabel _thursdayLabel = null;
		[SerializeField] private UILabel _fridayLabel = null;
		[SerializeField] private UILabel _saturdayLabel = null;

		[Header("Prompts")]
		[SerializeField] private GameObject _promptsPrefab = null;

		[Header("Other References")]
		[SerializeField] private CalendarConstantValues _constants = null;
		[SerializeField] private TeamUniformPanels _teamUniformPanelsPrefab = null;

		[Header("Mobile")]
		[SerializeField] public GameObject[] _mobileGameObjectToHideOnUniformMenu = null;
		[SerializeField] public GameObject _mobileUniformMenu = null;
		[SerializeField] private UILabel _mobileNextGameLabel = null;
		[SerializeField] private UISprite[] _monthDots = null;
		[SerializeField] private string _dotActiveSpriteName = null;
		[SerializeField] private string _dotInactiveSpriteName = null;

		[Header("Animations")]
		[SerializeField] private UniformTexturesBank _uniformsBank = null;
		[SerializeField] private Animator[] _animationController = null;
		[SerializeField] private GameObject _lbPrompt = null;
		[SerializeField] private GameObject _rbPrompt = null;

		#endregion
		#region EVENTS
		/// <summary>
		/// The event starts with an empty handler, so raising it with no subscribers does not
		/// throw; listeners are still called when they attach.
		/// </summary>
		public event System.Action<eAnimationList> OnAnimationFinished = (eAnimationList a) => { };
		#endregion
		#region PUBLIC_METHODS

		#region ANIMATIONS

		/// <summary>
		/// The cast does not check its input: id 512 becomes RightPanelIdle, while an id matching
		/// no member (for example 7) is still cast and passed on as that number.
		/// </summary>
		public void OnAnimationCallback( int animationId )
		{
			OnAnimationFinished( (eAnimationList)animationId );
		}

		#endregion

		#endregion
		#region PROPERTIES: Readonly

		/// <summary>
		/// The field is declared as PlatformDependentAtlas but returned as UIAtlas, so this getter
		/// depends on that type converting to UIAtlas.
		/// </summary>
		public UIAtlas PromptAtlas
		{
			get { return _promptAtlas; }
		}

		public UILabel ScreenTitle
		{
			get { return _screenTitle; }
		}

		public UISprite ScreenTitleIcon
		{
			get { return _screenTitleIcon; }
		}

		public UILabel HomeLabel
		{
			get { return _homeLabel; }
		}

		public UISprite HomeBG
		{
			get { return _homeBG; }
		}

		public UILabel RoadLabel
		{
			get { return _roadLabel; }
		}

		public UISprite RoadBG
		{
			get { return _roadBG; }
		}

		public GameObject DayPrefab
		{
			get { return _dayPrefab; }
		}

		public Transform DaySection
		{
			get { return _daySection; }
		}

		public UILabel MonthLabel
		{
			get { return _monthLabel; }
		}

		public UILabel SundayLabel
		{
			get { return _sundayLabel; }
		}

		public UILabel MondayLabel
		{
			get { return _mondayLabel; }
		}

		public UILabel TuesdayLabel
		{
			get { return _tuesdayLabel; }
		}

		public UILabel WednesdayLabel
		{
			get { return _wednesdayLabel; }
		}

		public UILabel ThursdayLabel
		{
			get { return _thursdayLabel; }
		}

		public UILabel FridayLabel
		{
			get { return _fridayLabel; }
		}

		public UILabel SaturdayLabel
		{
			get { return _saturdayLabel; }
		}

		public GameObject PromptsPrefab
		{
			get { return _promptsPrefab; }
		}

		public CalendarConstantValues CalendarConstants
		{
			get { return _constants; }
		}

		public TeamUniformPanels TeamUniformPanelsPrefab
		{
			get { return _teamUniformPanelsPrefab; }
		}

		/// <summary>
		/// Returns the serialized array itself, not a copy, so changes a caller makes to its
		/// elements show up in this component.
		/// </summary>
		public GameObject[] MobileGameObjectToHideOnUniformMenu
		{
			get { return _mobileGameObjectToHideOnUniformMenu; }
		}

		public GameObject MobileUniformMenu
		{
			get { return _mobileUniformMenu; }
		}

		public UILabel MobileNextGameLabel
		{
			get { return _mobileNextGameLabel; }
		}

		public UISprite[] MonthDots
		{
			get { return _monthDots; }
		}

		/// <summary>
		/// This sprite name and DotInactiveSpriteName are plain strings set in the Inspector; they
		/// must match sprite names that the MonthDots sprites can show.
		/// </summary>
		public string DotActiveSpriteName
		{
			get { return _dotActiveSpriteName; }
		}

		public string DotInactiveSpriteName
		{
			get { return _dotInactiveSpriteName; }
		}

		public UniformTexturesBank UniformsBank
		{
			get { return _uniformsBank; }
		}

		/// <summary>
		/// Holds several Animator components in one array, the same instance that is serialized on
		/// this component.
		/// </summary>
		public Animator[] AnimationController
		{
			get { return _animationController; }
		}

		public GameObject LbPrompt
		{
			get { return _lbPrompt; }
		}

		public GameObject RbPrompt
		{
			get { return _rbPrompt; }
		}

		#endregion
	}
}
