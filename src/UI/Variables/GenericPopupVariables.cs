using UnityEngine;

namespace Game
{
    public class GenericPopupVariables : MonoBehaviour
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
        private UILabel _description;
        public UILabel Description { get { return _description; } }

        // The button slots of the popup, in order; each one has a collider and a label.
        [SerializeField]
        private GameObject[] _buttons;
        public GameObject[] Buttons { get { return _buttons; } }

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
