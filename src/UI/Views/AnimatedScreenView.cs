using UnityEngine;

namespace Game
{
    /// <summary>
    /// A view whose front panel plays an intro when shown and an outro when hidden; the screen is left when the outro
    /// ends.
    /// </summary>
    public abstract class AnimatedScreenView<T> : UIScreenView where T : AnimatedScreenVariables
    {
        protected T _menuVariables = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        protected AnimatedScreenView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public override void Show()
        {
            base.Show();
            PlayScreenAnimation(AnimatedScreenVariables.eAnimationControllerType.FrontPanel, AnimatedScreenVariables.eAnimationList.Intro);
            OnEntered();
        }

        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<T>();
            _menuVariables.OnAnimationFinished += OnAnimationFinished;
        }

        public override void Destroy()
        {
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;
            base.Destroy();
        }

        /// <summary>
        /// Called when the intro has ended: the screen takes the input.
        /// </summary>
        protected abstract void OnIntroFinished();

        protected void PlayScreenAnimation(AnimatedScreenVariables.eAnimationControllerType controllerType, AnimatedScreenVariables.eAnimationList animationType)
        {
            int controllerIndex = (int)controllerType;
            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > controllerIndex && _menuVariables.AnimationController[controllerIndex] != null)
            {
                PlayAnimation(_menuVariables.AnimationController[controllerIndex], (int)animationType);
            }
            else
            {
                OnAnimationFinished(animationType);
            }
        }

        private void OnAnimationFinished(AnimatedScreenVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case AnimatedScreenVariables.eAnimationList.Intro:
                    OnIntroFinished();
                    break;
                case AnimatedScreenVariables.eAnimationList.Outro:
                    PlayScreenAnimation(AnimatedScreenVariables.eAnimationControllerType.FrontPanel, AnimatedScreenVariables.eAnimationList.Initial);
                    base.Hide();
                    OnLeft();
                    break;
            }
        }
    }
}
