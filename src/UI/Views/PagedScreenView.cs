using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// An animated view shown a page at a time: the bumpers ask for the previous and the next page, back leaves.
    /// </summary>
    public abstract class PagedScreenView<T> : AnimatedScreenView<T> where T : AnimatedScreenVariables
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        protected PagedScreenView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public override void Hide()
        {
            RemoveInputBackListener();
            RemoveInputGenericListener();
            PlayScreenAnimation(AnimatedScreenVariables.eAnimationControllerType.FrontPanel, AnimatedScreenVariables.eAnimationList.Outro);
        }

        protected override void OnIntroFinished()
        {
            UIScreenViewMgr.Instance.FocusController.Activate();
            AddInputBackListener(OnBackInput);
            AddInputGenericListener(OnGenericInput);
        }

        private void OnBackInput(bool isDown, Device device)
        {
            if (!isDown && device == PrimaryDevice)
            {
                OnBackSelected();
            }
        }

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
        {
            if (!isDown && device == PrimaryDevice)
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.LeftBumper:
                        DispatchEvent(UIEventID.ePreviousPage, this);
                        break;
                    case UIFocusController.GenericInputs.RightBumper:
                        DispatchEvent(UIEventID.eNextPage, this);
                        break;
                }
            }
        }
    }
}
