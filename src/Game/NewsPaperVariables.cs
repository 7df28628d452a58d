/*
 * Holds the inspector-set references of the newspaper-style game summary screen. These include the
 * headline labels and game info, the line score headers and team rows, the team statistics
 * headers, the picture and shader for the winner's logo, the mobile-only buttons and labels, and
 * the animators. Every property is get-only and returns its field directly, so the view that reads
 * them fills and animates the widgets itself. OnAnimationCallback maps an integer id to
 * eAnimationList and raises OnAnimationFinished, the same pattern as the loading screen's
 * variables.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class NewsPaperVariables : MonoBehaviour
    {
        [SerializeField]
        private UILabel _newsTitle;

        [SerializeField]
        private UILabel _newsSubTitle;

        [SerializeField]
        private UILabel _gameDate;

        [SerializeField]
        private UILabel _gameDuration;

        [SerializeField]
        private UILabel _rbiDaily;

        [SerializeField]
        private UILabel _final;

        [SerializeField]
        private UILabel _statsPoweredBy;

        // Line score headers and rows
        [SerializeField]
        private List<UILabel> _inningNumbers;

        [SerializeField]
        private UILabel _runs;

        [SerializeField]
        private UILabel _hits;

        [SerializeField]
        private UILabel _errors;

        /// <summary>
        /// Rows of the line score, each of the NewsPaperView.NewsPaperTeamRow type; how many there
        /// are depends on the inspector.
        /// </summary>
        [SerializeField]
        private List<NewsPaperView.NewsPaperTeamRow> _teamInformationRows;

        // Team statistics headers
        [SerializeField]
        private UILabel _ab;

        /// <summary>
        /// A second Hits header for the team statistics block, kept apart from _hits, which heads
        /// the line score next to runs and errors.
        /// </summary>
        [SerializeField]
        private UILabel _hits2;

        [SerializeField]
        private UILabel _doubles;

        [SerializeField]
        private UILabel _triples;

        [SerializeField]
        private UILabel _homeRuns;

        [SerializeField]
        private UILabel _strikeOuts;

        [SerializeField]
        private UILabel _walks;

        [SerializeField]
        private UILabel _stolenBases;

        [SerializeField]
        private UILabel _avg;

        // Winner's logo
        [SerializeField]
        private GameObject _bottomPicture;

        [SerializeField]
        private Shader _logoShader;

        // Mobile buttons
        [SerializeField]
        private GameObject _facebookButton;

        [SerializeField]
        private UILabel _facebookLabel;

        [SerializeField]
        private UILabel _mobileContinueLabel;

        /// <summary>
        /// A prefab reference rather than a scene object; the property returns the prefab itself.
        /// </summary>
        [SerializeField]
        private GameObject _rateMyAppPopupPrefab;

        /// <summary>
        /// Unlike the loading screen, this array has no default size, so its length comes from the
        /// inspector; eAnimationControllerType names slots 0 and 1.
        /// </summary>
        [SerializeField]
        private Animator[] _animationController;

        public UILabel NewsTitle { get { return _newsTitle; } }

        public UILabel NewsSubTitle { get { return _newsSubTitle; } }

        public UILabel GameDate { get { return _gameDate; } }

        public UILabel GameDuration { get { return _gameDuration; } }

        public UILabel RBIDaily { get { return _rbiDaily; } }

        public UILabel Final { get { return _final; } }

        public UILabel StatsPoweredBy { get { return _statsPoweredBy; } }

        public List<UILabel> InningNumbers { get { return _inningNumbers; } }

        public UILabel Runs { get { return _runs; } }

        public UILabel Hits { get { return _hits; } }

        public UILabel Errors { get { return _errors; } }

        public List<NewsPaperView.NewsPaperTeamRow> TeamInformationRows { get { return _teamInformationRows; } }

        public UILabel AB { get { return _ab; } }

        public UILabel Hits2 { get { return _hits2; } }

        public UILabel Doubles { get { return _doubles; } }

        public UILabel Triples { get { return _triples; } }

        public UILabel HomeRuns { get { return _homeRuns; } }

        public UILabel StrikeOuts { get { return _strikeOuts; } }

        public UILabel Walks { get { return _walks; } }

        public UILabel StolenBases { get { return _stolenBases; } }

        public UILabel AVG { get { return _avg; } }

        public GameObject BottomPicture { get { return _bottomPicture; } }

        public Shader LogoShader { get { return _logoShader; } }

        public GameObject FacebookButton { get { return _facebookButton; } }

        public UILabel FacebookLabel { get { return _facebookLabel; } }

        public UILabel MobileContinueLabel { get { return _mobileContinueLabel; } }

        public GameObject RateMyAppPopupPrefab { get { return _rateMyAppPopupPrefab; } }

        public Animator[] AnimationController { get { return _animationController; } }

        /// <summary>
        /// The empty delegate keeps the event non-null, so it can be raised with no subscribers.
        /// </summary>
        public event System.Action<eAnimationList> OnAnimationFinished = delegate { };

        public enum eAnimationControllerType : int
        {
            FrontPanel = 0,
            /// <summary>
            /// Takes the implicit value 1, the second animator slot.
            /// </summary>
            MobileGenericSection
        };

        /// <summary>
        /// Outro is 1 and Initial is 2; this enum is its own type, so id 2 means Initial here but
        /// Static in the loading screen's eAnimationList.
        /// </summary>
        public enum eAnimationList : int
        {
            Intro = 0,
            Outro,
            Initial
        };

        public void OnAnimationCallback(int animationId)
        {
            // The integer is cast unchecked, so an id outside 0 to 2 reaches handlers as an
            // unnamed eAnimationList value.
            OnAnimationFinished((eAnimationList)animationId);
        }
    }
}
