/*
 * Holds the main menu's inspector-assigned buttons, prompt prefab, animators and gamertag label,
 * and turns integer animation callbacks into an enum event that XblaMainMenuView listens to.
 */
using UnityEngine;

namespace Game
{
    public class XblaMainMenuVariables : MonoBehaviour
    {
        #region Public Events
        /// <summary>
        /// Starts with a no-op handler, so raising the event never hits a null delegate, even with
        /// no subscribers.
        /// </summary>
        public event System.Action<eAnimationList> OnAnimationFinished = (a) => { return; };
        #endregion

        #region Public Accessors
        [SerializeField]
        private GameObject[] _buttons;
        public GameObject[] Buttons { get { return _buttons; } }
        [SerializeField]
        private GameObject _promptsPrefab;
        public GameObject PromptsPrefab { get { return _promptsPrefab; } }
        #endregion
        [SerializeField]
        private Animator[] _animationController;
        public Animator[] AnimationController { get{ return _animationController; } }
        public enum eAnimationList { Intro, Outro, Initial }
        public enum eAnimationControllerType { XblaMainMenu3DPanel }

        [SerializeField]
        private UILabel _gamerTag;
        public UILabel GamerTag { get { return _gamerTag; } }

        #region Public Functions
        /// <summary>
        /// Expects an eAnimationList value passed as an int: 0 is Intro, 1 is Outro, 2 is Initial.
        /// Any other int is cast through unchanged.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }
        #endregion
    }
}
