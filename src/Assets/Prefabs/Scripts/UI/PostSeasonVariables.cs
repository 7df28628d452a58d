/*
 * Holds the inspector-set references of a post-season bracket screen, exposes its private
 * serialized fields through read-only properties, and turns numeric animation callbacks into a
 * typed event.
 */
using System;
using Game.EventData;
using UnityEngine;

namespace Game
{
    public class PostSeasonVariables : MonoBehaviour
    {
        [SerializeField]
        private GameObject _trophy;

        [SerializeField]
        private UIPanel _centralBrackets;

        public GameObject PromptsPrefab;

        [SerializeField]
        private UniformTexturesBank _uniformsBank;

        [SerializeField]
        private Animator[] _animationController;

        public UILabel Title;

        /// <summary>
        /// One object per team slot, in pairs for each bracket series.
        /// </summary>
        public GameObject AWCTeam1;
        public GameObject AWCTeam2;

        public GameObject ALDS1Team1;
        public GameObject ALDS1Team2;

        public GameObject ALDS2Team1;
        public GameObject ALDS2Team2;

        public GameObject ALCSTeam1;
        public GameObject ALCSTeam2;

        public GameObject NWCTeam1;
        public GameObject NWCTeam2;

        public GameObject NLDS1Team1;
        public GameObject NLDS1Team2;

        public GameObject NLDS2Team1;
        public GameObject NLDS2Team2;

        public GameObject NLCSTeam1;
        public GameObject NLCSTeam2;

        public UILabel WSTeamScore1;
        public UILabel WSTeamScore2;

        public UISprite[] WorldSeriesBackground;
        public UISprite[] WorldSeriesBackgroundToFade;
        public UISprite WorldSeriesScoreBackground;

        public UILabel WorldSeriesGameNumber;

        public TeamUniformPanels TeamUniformPanelsPrefab;

        public Vector3[] WorldSeriesPanelLocalSize;
        public Vector3[] WorldSeriesPanelPositionOffset;

		public GameObject ShuffleMobileButton;
		public GameObject[] MobileGameObjectToHideOnUniformMenu;
		public GameObject MobileUniformMenu;
		public UITexture VS;
		public GameObject ALTeamIcon;
		public GameObject NLTeamIcon;
		public UILabel MobilePlayNextGame;

        public GameObject Trophy
        {
            get
            {
                return _trophy;
            }
        }

        public UIPanel CentralBrackets
        {
            get
            {
                return _centralBrackets;
            }
        }

        public UniformTexturesBank UniformsBank
        {
            get
            {
                return _uniformsBank;
            }
        }

        public Animator[] AnimationController
        {
            get
            {
                return _animationController;
            }
        }

        public enum eAnimationControllerType
        {
            FrontPanel,
            LeftPanel,
            RightPanel,
            MobileGenericSection
        }

        /// <summary>
        /// Numbers are fixed because OnAnimationCallback casts the raw int: Intro, Outro and
        /// Initial are 0 to 2, left-panel clips run 500 to 505 and right-panel clips 510 to 515, so
        /// 511 maps to RightPanelOutro.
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
        };

        /// <summary>
        /// Starts with an empty handler so raising it with no subscribers does not throw.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = delegate { };

        /// <summary>
        /// Any int is cast and raised as it is, including values with no named member.
        /// </summary>
        public void OnAnimationCallback( int animationId )
        {
            OnAnimationFinished((eAnimationList)animationId);
        }
    }
}
