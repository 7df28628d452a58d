using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using Game.EventData;

namespace Game
{
    /// <summary>
    /// The view of the generic popup: a title, a text and up to four answer buttons. The answer selected is sent
    /// as an item selection of its PopupButtonData; back answers "cancel" when the popup has a cancel button.
    /// </summary>
    public class GenericPopupView : AnimatedScreenView<GenericPopupVariables>
    {
        // The button data of each active button slot.
        protected Dictionary<GameObject, PopupButtonData> _buttonInfos = null;
        protected List<List<GameObject>> _buttonNav = null;
        protected UINavigation.eLoopType _loopType = UINavigation.eLoopType.None;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public GenericPopupView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public override void Hide()
        {
            RemoveInputBackListener();

            UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true);
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);

            PlayScreenAnimation(GenericPopupVariables.eAnimationControllerType.FrontPanel, GenericPopupVariables.eAnimationList.Outro);
        }

        /// <summary>
        /// Shows the title, the text and the buttons of the popup.
        /// </summary>
        public void SetPopupWindow(GenericPopupConfig popupData)
        {
            ResetButtons();

            _menuVariables.Title.text = popupData.Title;
            _menuVariables.Description.text = popupData.Description;

            // The buttons stand one above the other: the pad goes down and up through them.
            _loopType = UINavigation.eLoopType.Vertical;
            _buttonNav = new List<List<GameObject>>();

            for (int i = 0; i < _menuVariables.Buttons.Length; ++i)
            {
                GameObject button = _menuVariables.Buttons[i];
                bool isUsed = i < popupData.Buttons.Count;
                button.SetActive(isUsed);
                if (!isUsed)
                {
                    continue;
                }

                _buttonInfos.Add(button, popupData.Buttons[i]);
                UIEventDeviceListener.Get(button).onItemReleased += OnButtonSelect;

                UILabel label = button.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = popupData.Buttons[i].Label;
                }

                _buttonNav.Add(new List<GameObject> { button });
            }
        }

        /// <summary>
        /// Focuses the button that gives the answer.
        /// </summary>
        public void SetPopupFocus(PopupButtonData.eButtonType buttonType)
        {
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_buttonNav, PrimaryDevice, _loopType, UISound.SoundEvent.eGeneric);
            UIScreenViewMgr.Instance.FocusController.SetFocus(GetButton(buttonType), PrimaryDevice, true);
        }

        protected override void ResolveAssets()
        {
            base.ResolveAssets();
            _buttonInfos = new Dictionary<GameObject, PopupButtonData>();
        }

        protected override void Reset()
        {
            base.Reset();
            ResetButtons();
        }

        public override void Destroy()
        {
            Reset();
            base.Destroy();
        }

        private void ResetButtons()
        {
            if (_buttonInfos != null)
            {
                foreach (GameObject button in _buttonInfos.Keys)
                {
                    UIEventDeviceListener.Get(button).onItemReleased -= OnButtonSelect;
                }
                _buttonInfos.Clear();
            }
            _buttonNav = null;
        }

        private GameObject GetButton(PopupButtonData.eButtonType buttonType)
        {
            foreach (KeyValuePair<GameObject, PopupButtonData> pair in _buttonInfos)
            {
                if (pair.Value.Type == buttonType)
                {
                    return pair.Key;
                }
            }
            return _buttonNav != null && _buttonNav.Count > 0 && _buttonNav[0].Count > 0 ? _buttonNav[0][0] : null;
        }

        protected override void OnIntroFinished()
        {
            AddInputBackListener(OnBackInput);
            UIScreenViewMgr.Instance.FocusController.Activate();
        }

        private void OnButtonSelect(GameObject source, Device device)
        {
            if (device == PrimaryDevice)
            {
                OnItemSelected(_buttonInfos[source], device);
            }
        }

        private void OnBackInput(bool isDown, Device device)
        {
            if (!isDown && device == PrimaryDevice)
            {
                foreach (PopupButtonData button in _buttonInfos.Values)
                {
                    if (button.Type == PopupButtonData.eButtonType.Cancel)
                    {
                        OnItemSelected(button, device);
                        return;
                    }
                }
            }
        }
    }
}
