/*
 * Holds the serialized references of the team selection screen: labels, cursors, panels, prompts,
 * mobile buttons, player colors, the uniform texture bank and the panel animators. Animation
 * events arrive through OnAnimationCallback as integers and are raised again as
 * OnAnimationFinished with the matching eAnimationList value, so listeners learn which clip ended.
 */
using UnityEngine;
using System;

namespace Game
{
    public class TeamSelectionVariables : MonoBehaviour
    {
        public enum eAnimationControllerType
        {
            FrontPanel,
            LeftPanel,
            RightPanel,
            LeftSwapHomeAway,
            RightSwapHomeAway,
        }

        public enum eAnimationList
        {
            Intro,
            Outro,
            Initial,
            /// <summary>
            /// Left panel clips start at 500 and count up by one, so LeftPanelReadyOutro is 505; an
            /// animation event must send these exact integers for the cast in OnAnimationCallback
            /// to match a member.
            /// </summary>
            LeftPanelIntro = 500,
            LeftPanelOutro,
            LeftPanelIdle,
            LeftPanelStatic,
            LeftPanelReadyIntro,
            LeftPanelReadyOutro,

            /// <summary>
            /// Right panel clips count up from 510, so RightPanelReadyOutro is 515.
            /// </summary>
            RightPanelIntro = 510,
            RightPanelOutro,
            RightPanelIdle,
            RightPanelStatic,
            RightPanelReadyIntro,
            RightPanelReadyOutro,

            /// <summary>
            /// The swap flare pair takes 600 and 601.
            /// </summary>
            SwapHomeAwayFlare = 600,
            SwapHomeAwayFlareOff,
        }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nobody has
        /// subscribed.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = (a) => { };

        public UILabel title;
        public GameObject teamSelectionMenu;
        public UISprite cursor_P1;
        public UISprite cursor_P2;
        public UISprite cursor_CPU;
        public UISprite CursorGeneric;

        public GameObject gameLengthPanel;
        public UILabel gameLengthLabel;
        public UILabel gameLength;
        public UISprite[] PageDots;
        public string DotActiveSpriteName;
        public string DotInactiveSpriteName;

        public TeamUniformPanels TeamUniformPanelsPrefab;
        public GameObject OpeningDay3dLogo;
        public GameObject PostSeason3dLogo;
        public GameObject Online3dLogo;

        public UILabel Player1GamerTag;
        public UILabel Player2GamerTag;
        public GameObject Player2PromptPanel;
        public GameObject LbPrompt;
        public GameObject RbPrompt;
        public ParticleSystem[] GlowParticle;
        public MeshRenderer[] BlueStreaks;

        public GameObject MobileUniformMenu;
        public GameObject MobileUniformSelectionButton;
        public GameObject MobileUserReadyButton;
        public GameObject MobileCPUReadyButton;
        public string ReadyActiveSpriteName;
        public string ReadyInactiveSpriteName;
        public GameObject[] MobileGameObjectToHideOnSeasonLenght;
        public GameObject[] MobileGameObjectToHideOnUniformMenu;

        [SerializeField]
        private Color _p1Color;
        [SerializeField]
        private Color _p2Color;
        [SerializeField]
        private Color _cpuColor;
        [SerializeField]
        private UniformTexturesBank _uniformsBank;
        [SerializeField]
        private Animator[] _animationController;

        public Color P1Color { get { return _p1Color; } }

        public Color P2Color { get { return _p2Color; } }

        public Color CpuColor { get { return _cpuColor; } }

        public UniformTexturesBank UniformsBank { get { return _uniformsBank; } }

        public Animator[] AnimationController { get { return _animationController; } }

        public void OnAnimationCallback(int animationId)
        {
            // An integer with no matching member is still cast and passed on as that bare number.
            OnAnimationFinished((eAnimationList)animationId);
        }
    }
}
