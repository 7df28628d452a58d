using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// The view of the controls: a page for batting, fielding, running and pitching. The bumpers ask for the previous
    /// and the next page, back leaves.
    /// </summary>
    public class ControlsView : UIScreenView
    {
        protected ControlsVariables _menuVariables = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public ControlsView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public int PageCount
        {
            get { return _menuVariables.Pages.Length; }
        }

        public override void Show()
        {
            base.Show();
            PlayScreenAnimation(ControlsVariables.eAnimationControllerType.FrontPanel, ControlsVariables.eAnimationList.Intro);
            OnEntered();
        }

        public override void Hide()
        {
            RemoveInputBackListener();
            RemoveInputGenericListener();
            PlayScreenAnimation(ControlsVariables.eAnimationControllerType.FrontPanel, ControlsVariables.eAnimationList.Outro);
        }

        /// <summary>
        /// Shows the page and its title.
        /// </summary>
        public void ShowPage(int pageIndex)
        {
            string[] subTitles = new string[]
            {
                UILocalization.kControlsSubTitleBattings,
                UILocalization.kControlsSubTitleFielding,
                UILocalization.kControlsSubTitleRunning,
                UILocalization.kControlsSubTitlePitching,
            };

            _menuVariables.Title.text = UILocalization.kControlsTitle;
            _menuVariables.SubTitle.text = pageIndex < subTitles.Length ? subTitles[pageIndex] : string.Empty;
            for (int i = 0; i < _menuVariables.Pages.Length; ++i)
            {
                _menuVariables.Pages[i].SetActive(i == pageIndex);
            }
        }

        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<ControlsVariables>();
            _menuVariables.OnAnimationFinished += OnAnimationFinished;
        }

        public override void Destroy()
        {
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;
            base.Destroy();
        }

        private void PlayScreenAnimation(ControlsVariables.eAnimationControllerType controllerType, ControlsVariables.eAnimationList animationType)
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

        private void OnAnimationFinished(ControlsVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case ControlsVariables.eAnimationList.Intro:
                    UIScreenViewMgr.Instance.FocusController.Activate();
                    AddInputBackListener(OnBackInput);
                    AddInputGenericListener(OnGenericInput);
                    break;
                case ControlsVariables.eAnimationList.Outro:
                    PlayScreenAnimation(ControlsVariables.eAnimationControllerType.FrontPanel, ControlsVariables.eAnimationList.Initial);
                    base.Hide();
                    OnLeft();
                    break;
            }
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
