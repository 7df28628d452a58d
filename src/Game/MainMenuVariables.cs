/*
 * Holds the inspector-set references for the main menu UI and passes two kinds of callbacks to
 * whatever code drives the menu. Animation events call OnAnimationCallback with an integer, which
 * is cast to eAnimationList and raised as OnAnimationFinished. Unity's per-frame Update is
 * forwarded to the assignable OnUpdate delegate, so an owner that is not a MonoBehaviour can run
 * code each frame.
 */
using UnityEngine;
using System;

namespace Game
{
	public class MainMenuVariables : MonoBehaviour
	{
		/// <summary>
		/// Values index into the AnimationController array.
		/// </summary>
		public enum eAnimationControllerType
		{
			MainMenu3DPanel = 0, 
			SubMenu = 1,
			Mobile = 2,
			MobileTop = 3
		};

		/// <summary>
		/// OnAnimationCallback casts incoming integers to these values, so they must stay in step
		/// with the ids the animation events send.
		/// </summary>
		public enum eAnimationList
		{
			Intro = 0,
			Outro = 1,
			Initial = 2,
			SubMenuIntro = 10,
			SubMenuOutro = 11,
			SubMenuInitial = 12,
			RefreshAnimationCallback = 9999
		};
		
		[SerializeField]
		private GameObject[] _mainButtons;

		[SerializeField]
		private UILabel _mainDescription;

		[SerializeField]
		private GameObject _subMenuPanel;

		[SerializeField]
		private GameObject[] _subMenuButtons;

		[SerializeField]
		private UILabel[] _subMenuDescriptions;

		[SerializeField]
		private UILabel _mobileExhibitionLabel;

		[SerializeField]
		private UILabel _mobileSeasonLabel;
		
		[SerializeField]
		private UILabel _mobilePostseasonLabel;

		[SerializeField]
		private UILabel _mobileSeasonDescriptionLabel;
		
		[SerializeField]
		private UILabel _mobilePostseasonDescriptionLabel;

		[SerializeField]
		private UILabel _mobileOptionLabel;

		[SerializeField]
		private UILabel _mobileLeaderboardsLabel;
		
		[SerializeField]
		private GameObject _promptsPrefab;
	
		[SerializeField]
		private Animator[] _animationController;
		
		public GameObject[] MainButtons
		{
			get { return _mainButtons; }
		}

		public UILabel MainDescription
		{
			get { return _mainDescription; }
		}

		public GameObject SubMenuPanel
		{
			get { return _subMenuPanel; }
		}
		
		public GameObject[] SubMenuButtons
		{
			get { return _subMenuButtons; }
		}
		
		public UILabel[] SubMenuDescriptions
		{
			get { return _subMenuDescriptions; }
		}

		public UILabel MobileExhibitionLabel
		{
			get { return _mobileExhibitionLabel; }
		}
		
		public UILabel MobileSeasonLabel
		{
			get { return _mobileSeasonLabel; }
		}
		
		public UILabel MobilePostseasonLabel
		{
			get { return _mobilePostseasonLabel; }
		}
		
		public UILabel MobileSeasonDescriptionLabel
		{
			get { return _mobileSeasonDescriptionLabel; }
		}
		
		public UILabel MobilePostseasonDescriptionLabel
		{
			get { return _mobilePostseasonDescriptionLabel; }
		}

		public UILabel MobileOptionLabel
		{
			get { return _mobileOptionLabel; }
		}

		public UILabel MobileLeaderboardsLabel
		{
			get { return _mobileLeaderboardsLabel; }
		}
		
		public GameObject PromptsPrefab
		{
			get { return _promptsPrefab; }
		}
		
		public Animator[] AnimationController
		{
			get { return _animationController; }
		}
		
		/// <summary>
		/// Starting with an empty handler lets callbacks be raised with no subscribers.
		/// </summary>
		public event System.Action< eAnimationList > OnAnimationFinished = ( a ) => { };

		public void OnAnimationCallback(int animationId)
		{
			OnAnimationFinished( ( eAnimationList )animationId );
		}

		/// <summary>
		/// This is a public field, not an event, so assigning replaces any earlier handler. Its
		/// empty default lets Update call it before anything is assigned.
		/// </summary>
		public System.Action OnUpdate = () => { };

		public void Update()
		{
			OnUpdate();
		}
	}
}
