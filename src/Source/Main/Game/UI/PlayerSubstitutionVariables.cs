using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Serialized references for the player substitution prefab. The view reads them through these
	/// read-only properties.
	/// </summary>
	public class PlayerSubstitutionVariables : MonoBehaviour
	{
		/*
		 * Animation events
		 */

		//!An animation has finished playing.
		public event Action<eAnimationList> OnAnimationFinished = delegate {};

		//!Called by the animator to hand back an animation callback -- useful to sync things that can't be grabbed out of animation state.
		public void OnAnimationCallback( int animationId )
		{
			// The int is cast unchecked to eAnimationList, so animator ids must match 0 Intro, 1
			// Outro, 2 Initial. The empty delegate keeps this call safe when nothing is
			// subscribed.
			OnAnimationFinished( (eAnimationList)animationId );
		}

		//!Types of animation controllers
		public enum eAnimationControllerType
		{
			/// <summary>
			/// The value is used as the index into AnimationController.
			/// </summary>
			FrontPanel = 0
		}

		//!Types of animations
		public enum eAnimationList
		{
			Intro = 0,
			Outro = 1,
			Initial = 2
		}

		/*
		 * Variables
		 */

		[SerializeField] private UILabel					_screenTitle;
		[SerializeField] private GameObject					_dayContainer;
		[SerializeField] private UILabel					_day;
		[SerializeField] private GameObject					_rendererPrefab;
		[SerializeField] private GameObject					_rightRendererPrefab;
		[SerializeField] private GameObject					_promptsPrefab;
		/// <summary>
		/// Panel entries are serialized through the type nested in PlayerSubstitutionView.
		/// </summary>
		[SerializeField] private PlayerSubstitutionView.PlayerSubstitutionPanel[] _playerSubstitutionPanel;
		[SerializeField] private GameObject[]				_mobileInputLayout;
		[SerializeField] private Animator[]					_animationController;


		//----- Properties -----
		public UILabel ScreenTitle
		{
			get { return _screenTitle; }
		}

		public GameObject DayContainer
		{
			get { return _dayContainer; }
		}

		public UILabel Day
		{
			get { return _day; }
		}

		public GameObject RendererPrefab
		{
			get { return _rendererPrefab; }
		}

		public GameObject RightRendererPrefab
		{
			get { return _rightRendererPrefab; }
		}

		public GameObject PromptsPrefab
		{
			get { return _promptsPrefab; }
		}

		public PlayerSubstitutionView.PlayerSubstitutionPanel[] PlayerSubstitutionPanel
		{
			get { return _playerSubstitutionPanel; }
		}

		public GameObject[] MobileInputLayout
		{
			get { return _mobileInputLayout; }
		}

		public Animator[] AnimationController
		{
			get { return _animationController; }
		}
	}
}
