using UnityEngine;

namespace Game
{
    public class ControlsVariables : MonoBehaviour
    {
        #region Public Events
        public event System.Action<eAnimationList> OnAnimationFinished = (a) => { return; };
        #endregion

        public enum eAnimationList { Intro, Outro, Initial }
        public enum eAnimationControllerType { FrontPanel }

        [SerializeField]
        private UILabel _title;
        public UILabel Title { get { return _title; } }

        [SerializeField]
        private UILabel _subTitle;
        public UILabel SubTitle { get { return _subTitle; } }

        // The pages of the controls: batting, fielding, running, pitching.
        [SerializeField]
        private GameObject[] _pages;
        public GameObject[] Pages { get { return _pages; } }

        [SerializeField]
        private Animator[] _animationController;
        public Animator[] AnimationController { get { return _animationController; } }

        #region Public Functions
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }
        #endregion
    }
}
