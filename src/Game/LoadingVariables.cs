/*
 * Holds the inspector-set references of the loading screen and hands them out through read-only
 * properties. These include the loading label and its text in three languages, the backgrounds,
 * the objects of the versus screen, the score panel, the league logo with its sprite names, and
 * the animators. OnAnimationCallback turns an integer id into an eAnimationList value and raises
 * OnAnimationFinished with it. The class sets no state of its own.
 */
using UnityEngine;
using System;

namespace Game
{
	public class LoadingVariables : MonoBehaviour
	{
		/// <summary>
		/// Values 0 to 2 line up with the three default slots of _animationController.
		/// </summary>
		public enum eAnimationControllerType
		{
			FrontPanel = 0,
			LeftPanel = 1,
			RightPanel = 2
		};

		/// <summary>
		/// These values are the ids OnAnimationCallback expects; for example, 3 arrives as
		/// LeftPanelOutro.
		/// </summary>
		public enum eAnimationList
		{
			Intro = 0,
			Outro = 1,
			Static = 2,
			LeftPanelOutro = 3,
			RightPanelOutro = 4
		};

		[SerializeField]
		private UILabel _loadingLabel;

		/// <summary>
		/// One loading text per language; this class only returns them and does not choose one.
		/// </summary>
		[SerializeField]
		private string _englishLoadingText;

		[SerializeField]
		private string _frenchLoadingText;

		[SerializeField]
		private string _spanishLoadingText;

		[SerializeField]
		private UISprite _loadingIndicator;

		[SerializeField]
		private UIWidget _background;

		[SerializeField]
		private UIWidget _commonBackground;

		[SerializeField]
		private GameObject _versusBackground;

		/// <summary>
		/// Objects listed here are meant to be active only while the versus screen is shown.
		/// </summary>
		[SerializeField]
		private GameObject[] _activateOnlyOnVersusScreen;

		[SerializeField]
		private TeamUniformPanels _teamPanelsPrefab;

		[SerializeField]
		private GameObject _trophy;

		[SerializeField]
		private GameObject _scorePanel;

		[SerializeField]
		private UILabel _gameNumber;

		[SerializeField]
		private UILabel[] _teamScore;

		[SerializeField]
		private UISprite _leagueLogo;

		/// <summary>
		/// Sprite names set in the inspector, one per special game or series; this class only
		/// stores and returns them.
		/// </summary>
		[SerializeField]
		private string _allStarGameSpriteName;

		[SerializeField]
		private string _wildCardSpriteName;

		[SerializeField]
		private string _alDivisionSeriesSpriteName;

		[SerializeField]
		private string _nlDivisionSeriesSpriteName;

		[SerializeField]
		private string _alChampionshipSeriesSpriteName;

		[SerializeField]
		private string _nlChampionshipSeriesSpriteName;

		[SerializeField]
		private string _worldSeriesSpriteName;

		/// <summary>
		/// Starts with three empty slots, one per eAnimationControllerType value, and the inspector
		/// can resize the array.
		/// </summary>
		[SerializeField]
		private Animator[] _animationController = new Animator[3];

		public UILabel LoadingLabel
		{
			get { return _loadingLabel; }
		}

		public string EnglishLoadingText
		{
			get { return _englishLoadingText; }
		}

		public string FrenchLoadingText
		{
			get { return _frenchLoadingText; }
		}

		public string SpanishLoadingText
		{
			get { return _spanishLoadingText; }
		}

		public UISprite LoadingIndicator
		{
			get { return _loadingIndicator; }
		}

		public UIWidget background
		{
			get { return _background; }
		}

		public UIWidget CommonBackground
		{
			get { return _commonBackground; }
		}

		public GameObject VersusBackground
		{
			get { return _versusBackground; }
		}

		public GameObject[] ActivateOnlyOnVersusScreen
		{
			get { return _activateOnlyOnVersusScreen; }
		}

		public TeamUniformPanels TeamPanelsPrefab
		{
			get { return _teamPanelsPrefab; }
		}

		public GameObject Trophy
		{
			get { return _trophy; }
		}

		public GameObject ScorePanel
		{
			get { return _scorePanel; }
		}

		public UILabel GameNumber
		{
			get { return _gameNumber; }
		}

		public UILabel[] TeamScore
		{
			get { return _teamScore; }
		}

		public UISprite LeagueLogo
		{
			get { return _leagueLogo; }
		}

		public string AllStarGameSpriteName
		{
			get { return _allStarGameSpriteName; }
		}

		public string WildCardSpriteName
		{
			get { return _wildCardSpriteName; }
		}

		public string AlDivisionSeriesSpriteName
		{
			get { return _alDivisionSeriesSpriteName; }
		}

		public string NlDivisionSeriesSpriteName
		{
			get { return _nlDivisionSeriesSpriteName; }
		}

		public string AlChampionshipSeriesSpriteName
		{
			get { return _alChampionshipSeriesSpriteName; }
		}

		public string NlChampionshipSeriesSpriteName
		{
			get { return _nlChampionshipSeriesSpriteName; }
		}

		public string WorldSeriesSpriteName
		{
			get { return _worldSeriesSpriteName; }
		}

		public Animator[] AnimationController
		{
			get { return _animationController; }
		}

		/// <summary>
		/// The empty default handler lets the event be raised without a null check when nothing has
		/// subscribed.
		/// </summary>
		public event System.Action< eAnimationList > OnAnimationFinished = ( a ) => { };

		public void OnAnimationCallback(int animationId)
		{
			// The cast does no range check: an id of 7 becomes an eAnimationList value with no
			// name, and handlers receive it as it is.
			OnAnimationFinished( ( eAnimationList )animationId );
		}
	}
}
