/*
 * Holds the pause menu's inspector-assigned references and turns the animator's integer callback
 * into the typed OnAnimationFinished event that PauseMenuView listens to. The properties are
 * read-only getters over the serialized fields.
 */
using System;
using UnityEngine;

namespace Game
{
	public class PauseMenuVariables : MonoBehaviour
	{
		/*
		 * Animation events
		 */

		//!An animation has finished playing.
		public event Action<eAnimationList> OnAnimationFinished = delegate {};

		//!Called by the animator to hand back an animation callback -- useful to sync things that can't be grabbed out of animation state.
		public void OnAnimationCallback( int animationId )
		{
			// The cast does not check the range, so an id with no matching member still raises the
			// event, and PauseMenuView's switch ignores it. The empty default delegate lets this
			// run with no subscribers.
			OnAnimationFinished( (eAnimationList)animationId );
		}

		//!Types of animation controllers
		public enum eAnimationControllerType
		{
			/// <summary>
			/// The value is the index into AnimationController.
			/// </summary>
			FrontPanel = 0
		}

		//!Types of animations
		public enum eAnimationList
		{
			/// <summary>
			/// These values must match the ids the animator passes to OnAnimationCallback.
			/// </summary>
			Intro = 0,
			Outro = 1,
			Initial = 2
		}

		/*
		 * Variables
		 */

		[SerializeField] private UILabel					_screenTitle;
		[SerializeField] private UISprite					_teamLogo;
		[SerializeField] private UISprite					_teamLogoBackground;
		[SerializeField] private UILabel					_gamerTag;
		[SerializeField] private GameObject					_menuContainer;
		[SerializeField] private GameObject					_pauseMenuRenderer;
		[SerializeField] private GameObject					_promptsPrefab;

		/// <summary>
		/// PauseMenuView toggles the colliders of these four buttons and dims the substitution one
		/// through its alpha.
		/// </summary>
		[SerializeField] private UIObjectAlpha _mobileSubstitutionButton;
		[SerializeField] private UIObjectAlpha _mobileResumeButton;
		[SerializeField] private UIObjectAlpha _mobileSettingsButton;
		[SerializeField] private UIObjectAlpha _mobileQuitButton;

		/// <summary>
		/// Indexed by eAnimationControllerType; a missing or null entry makes PauseMenuView report
		/// the animation as finished without playing it.
		/// </summary>
		[SerializeField] private Animator[]					_animationController;

		//----- Properties -----
		public UILabel ScreenTitle
		{
			get { return _screenTitle; }
		}

		public UISprite TeamLogo
		{
			get { return _teamLogo; }
		}

		public UISprite TeamLogoBackground
		{
			get { return _teamLogoBackground; }
		}

		public UILabel GamerTag
		{
			get { return _gamerTag; }
		}

		public GameObject MenuContainer
		{
			get { return _menuContainer; }
		}

		public GameObject PauseMenuRenderer
		{
			get { return _pauseMenuRenderer; }
		}

		public GameObject PromptsPrefab
		{
			get { return _promptsPrefab; }
		}

		public UIObjectAlpha MobileSubstitutionButton
		{
			get{ return _mobileSubstitutionButton; }
		}
		public UIObjectAlpha MobileResumeButton
		{
			get{ return _mobileResumeButton; }
		}
		public UIObjectAlpha MobileSettingsButton
		{
			get{ return _mobileSettingsButton; }
		}
		public UIObjectAlpha MobileQuitButton
		{
			get{ return _mobileQuitButton; }
		}

		public Animator[] AnimationController
		{
			get { return _animationController; }
		}
	}
}
