/*
 * Holds the inspector-assigned widgets of an options screen (title, buttons, control and
 * difficulty steppers, volume sliders, mobile highlights and animators) and exposes each through a
 * read-only property. OnAnimationCallback turns an integer clip id into eAnimationList and raises
 * OnAnimationFinished for whoever subscribes.
 */
using UnityEngine;

namespace Game
{
    public class OptionsVariables : MonoBehaviour
    {
        [SerializeField]
        private UILabel _screenTitle;

        [SerializeField]
        private GameObject _controlsButton;

        [SerializeField]
        private GameObject _resetSeasonButton;

        [SerializeField]
        private GameObject _resetPostSeasonButton;

        [SerializeField]
        private GameObject _creditsButton;

        [SerializeField]
        private GameObject _classicControlTypeButton;

        [SerializeField]
        private GameObject _touchControlTypeButton;

        [SerializeField]
        private UITextStepper _fieldingControlTypeStepper;

        [SerializeField]
        private UITextStepper _baseRunningStepper;

        [SerializeField]
        private UITextStepper _flyBallIndicatorStepper;

        [SerializeField]
        private UITextStepper _cpuDifficultyStepper;

        [SerializeField]
        private UITextStepper _rosterStepper;

        [SerializeField]
        private UIVolumeSlider _musicVolume;

        [SerializeField]
        private UIVolumeSlider _sfxVolume;

        [SerializeField]
        private UIVolumeSlider _voiceVolume;




        /// <summary>
        /// promptsPrefab is the only public field. Every other reference is private, serialized and
        /// read through a getter.
        /// </summary>
        public GameObject promptsPrefab;




        [SerializeField]
        private GameObject _mobileClassicHighlight;

        [SerializeField]
        private GameObject _mobileRBIYouthProgram;

        [SerializeField]
        private GameObject _mobileTouchHighlight;



        /// <summary>
        /// Indexed by eAnimationControllerType, whose only member is FrontPanel at 0.
        /// </summary>
        [SerializeField]
        private Animator[] _animationController;

        public UILabel ScreenTitle { get { return _screenTitle; } }

        public GameObject ControlsButton { get { return _controlsButton; } }

        public GameObject ResetSeasonButton { get { return _resetSeasonButton; } }

        public GameObject ResetPostSeasonButton { get { return _resetPostSeasonButton; } }

        public GameObject CreditsButton { get { return _creditsButton; } }

        public GameObject ClassicControlTypeButton { get { return _classicControlTypeButton; } }

        public GameObject TouchControlTypeButton { get { return _touchControlTypeButton; } }

        public UITextStepper FieldingControlTypeStepper { get { return _fieldingControlTypeStepper; } }

        public UITextStepper BaseRunningStepper { get { return _baseRunningStepper; } }

        public UITextStepper FlyBallIndicatorStepper { get { return _flyBallIndicatorStepper; } }
        public UITextStepper CpuDifficultyStepper { get { return _cpuDifficultyStepper; } }

        public UITextStepper RosterStepper { get { return _rosterStepper; } }

        public UIVolumeSlider MusicVolume { get { return _musicVolume; } }

        public UIVolumeSlider SfxVolume { get { return _sfxVolume; } }

        public UIVolumeSlider VoiceVolume { get { return _voiceVolume; } }

        public GameObject MobileClassicHighlight { get { return _mobileClassicHighlight; } }

        public GameObject MobileRBIYouthProgram { get { return _mobileRBIYouthProgram; } }

        public GameObject MobileTouchHighlight { get { return _mobileTouchHighlight; } }

        public Animator[] AnimationController { get { return _animationController; } }

        /// <summary>
        /// Starts with an empty delegate, so raising it never throws for lack of subscribers.
        /// </summary>
        public event System.Action<eAnimationList> OnAnimationFinished = delegate { };

        public enum eAnimationControllerType : int
        {
            FrontPanel = 0
        };

        /// <summary>
        /// These values match the integers passed to OnAnimationCallback: 0 is Intro, 1 is Outro, 2
        /// is Initial.
        /// </summary>
        public enum eAnimationList : int
        {
            Intro = 0,
            Outro,
            Initial
        };

        /// <summary>
        /// Casts without a range check, so an id such as 5 is raised as an eAnimationList value
        /// with no named member.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }
    }
}
