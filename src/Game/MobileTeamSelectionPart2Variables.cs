/*
 * Holds inspector-assigned references for a team-selection screen: title label, logos, game-length
 * and uniform objects, page-dot sprite names, uniform assets and animators. Other code reads them
 * through read-only properties. Animation events call OnAnimationCallback with an integer, which
 * is cast to eAnimationList and raised through the OnAnimationFinished event.
 */
using UnityEngine;
using System;

namespace Game
{
    public class MobileTeamSelectionPart2Variables : MonoBehaviour
    {
        #region enum

        /// <summary>
        /// These values index the AnimationController array, so its order must match: FrontPanel 0,
        /// LeftPanel 1, RightPanel 2.
        /// </summary>
        public enum eAnimationControllerType
        {
            FrontPanel, LeftPanel, RightPanel,
        }

        /// <summary>
        /// These are the integers that animation events pass to OnAnimationCallback. Side-panel
        /// clips start at 500 and 510 so each panel has its own range; LeftPanelReadyOutro is 505
        /// and RightPanelReadyOutro is 515.
        /// </summary>
        public enum eAnimationList
        {
			Intro, 
			Outro, 
			Initial, 
			LeftPanelIntro = 500, 
			LeftPanelOutro, 
			LeftPanelIdle, 
			LeftPanelStatic, 
			LeftPanelReadyIntro,
			LeftPanelReadyOutro,
			
			RightPanelIntro = 510, 
			RightPanelOutro, 
			RightPanelIdle, 
			RightPanelStatic, 
			RightPanelReadyIntro,
			RightPanelReadyOutro
		}

        #endregion
        
        #region members
        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check even before
        /// anyone subscribes.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = (a) => { };

        public UILabel title = null;
        public TeamUniformPanels TeamUniformPanelsPrefab = null;
        
        /// <summary>
        /// Private with SerializeField, so the inspector sets the value while other code can only
        /// read it through the getter.
        /// </summary>
        [SerializeField]
        private Color _p1Color;
        [SerializeField]
        private Color _cpuColor;

        public UISprite[] PageDots = null;
        [SerializeField]
        private GameObject _openingDay3dLogo = null;
        [SerializeField]
        private GameObject _postSeason3dLogo = null;
        [SerializeField]
        private GameObject _online3dLogo = null;
        [SerializeField]
        private GameObject _gameLengthPanel = null;
        [SerializeField]
        private UILabel _gameLengthLabel = null;
        [SerializeField]
        private UILabel _gameLength;
        [SerializeField]
        private GameObject _uniformSection = null;
        [SerializeField]
        private GameObject _nextMenuButton = null;
        [SerializeField]
        private MobileLockedInfoPopupMenu _mobileLockedInfoPopup = null;

        /// <summary>
        /// Sprite names swapped onto PageDots to mark the active and inactive pages.
        /// </summary>
        [SerializeField]
        private string _dotActiveSpriteName = null;
        [SerializeField]
        private string _dotInactiveSpriteName = null;

        [SerializeField]
        private UniformTexturesBank _uniformsBank = null;
        [SerializeField]
        private UIUniformRenderer _uniformPrefab = null;

        #region Animations
        [SerializeField]
        private Animator[] _animationController = null;
        #endregion

        #endregion

        #region properties
        public Color P1Color
        {
            get { return _p1Color; }
        }

        public Color CpuColor
        {
            get { return _cpuColor; }
        }

        public GameObject OpeningDay3dLogo
        {
            get { return _openingDay3dLogo; }
        }

        public GameObject PostSeason3dLogo
        {
            get { return _postSeason3dLogo; }
        }

        public GameObject Online3dLogo
        {
            get { return _online3dLogo; }
        }

        public GameObject GameLengthPanel
        {
            get { return _gameLengthPanel; }
        }

        public UILabel GameLengthLabel
        {
            get { return _gameLengthLabel; }
        }

        public UILabel GameLength
        {
            get { return _gameLength; }
        }

        public GameObject UniformSection
        {
            get { return _uniformSection; }
        }

        public GameObject NextMenuButton
        {
            get { return _nextMenuButton; }
        }

        public MobileLockedInfoPopupMenu MobileLockedInfoPopup
        {
            get { return _mobileLockedInfoPopup; }
        }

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

        public UIUniformRenderer UniformPrefab
        {
            get { return _uniformPrefab; }
        }

        #region Animation
        public Animator[] AnimationController
        {
            get { return _animationController; }
        }
        #endregion

        #endregion

        #region functions

        #region Animation callback methods
        // use instead of animator:
        //  in the "..." parameter for animation callback use the int version of eAnimationList
        public void OnAnimationCallback(int animationId)
        {
            // The int is cast without a range check, so a value outside the enum still reaches
            // subscribers and matches none of their named cases.
            OnAnimationFinished((eAnimationList)animationId);
        }
        #endregion

        #endregion
    }
}
