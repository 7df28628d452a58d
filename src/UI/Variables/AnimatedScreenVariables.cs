using UnityEngine;

namespace Game
{
    /// <summary>
    /// The variables every animated screen has: a title, the animators of its panels and the callback of their clips.
    /// </summary>
    public class AnimatedScreenVariables : MonoBehaviour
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
