/*
 * Counts the user's finished games in PlayerPrefs and shows a rating popup on the third one and
 * every fifth after it, until the player rates the game or declines for good. ShowIfNeeded is the
 * entry point. Open hooks the three buttons' release events and the focus controller's back input,
 * and builds a focus group for the main user's device. Close undoes each of these and runs on any
 * button, on back, or on destruction while open.
 */
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The popup of the newspaper asking the player to rate the game in the store. It comes up after a few finished
    /// games, then again every few games, until the player rates the game or asks never to be asked again.
    /// </summary>
    public class RateMyAppPopup : MonoBehaviour
    {
        private const string kGamesFinishedKey = "RateMyAppGamesFinished";
        private const string kDoneKey = "RateMyAppDone";
        private const int kGamesBeforeFirstRequest = 3;
        private const int kGamesBetweenRequests = 5;
        private const string kStoreUrl = "https://play.google.com/store/apps/details?id=com.example.sportsapp";

        [SerializeField]
        private GameObject _popupPanel;

        [SerializeField]
        private GameObject _rateButton;

        [SerializeField]
        private GameObject _laterButton;

        [SerializeField]
        private GameObject _neverButton;

        /// <summary>
        /// The device whose focus the popup takes; Open picks it and Close releases the same one.
        /// </summary>
        private Device _device = Device.UnityInputDevice1;

        public bool IsOpen { get; private set; }

        private void Awake()
        {
            _popupPanel.SetActive(false);
            IsOpen = false;
        }

        private void OnDestroy()
        {
            if (IsOpen)
            {
                Close();
            }
        }

        /// <summary>
        /// Counts a finished game of the user's (the attract demo's don't count) and opens the popup when it is time to ask.
        /// </summary>
        public void ShowIfNeeded()
        {
            // Once the done flag is saved, no later call counts or opens, and games of the demo
            // mode are never counted.
            if (IsOpen || PlayerPrefs.GetInt(kDoneKey, 0) != 0 || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Demo)
            {
                return;
            }

            // The count is saved before the check, so a game still counts if the app quits while
            // the popup is up.
            int gamesFinished = PlayerPrefs.GetInt(kGamesFinishedKey, 0) + 1;
            PlayerPrefs.SetInt(kGamesFinishedKey, gamesFinished);
            PlayerPrefs.Save();

            // Worked numbers: games 3, 8 and 13 give 0, 5 and 10 after subtracting, all multiples
            // of 5, so the popup opens; game 4 gives 1 and it stays closed.
            if (gamesFinished >= kGamesBeforeFirstRequest && (gamesFinished - kGamesBeforeFirstRequest) % kGamesBetweenRequests == 0)
            {
                Open();
            }
        }

        private void Open()
        {
            User mainUser = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
            // With no main user, the first device takes the focus.
            _device = mainUser != null ? mainUser.Device : Device.UnityInputDevice1;

            _popupPanel.SetActive(true);
            IsOpen = true;

            // Each button is its own row, so the vertical loop moves between the three and wraps
            // around.
            List<List<GameObject>> buttons = new List<List<GameObject>>();
            foreach (GameObject button in new GameObject[] { _rateButton, _laterButton, _neverButton })
            {
                UIEventDeviceListener.Get(button).onItemReleased += OnButtonReleased;
                buttons.Add(new List<GameObject>() { button });
            }

            UIScreenViewMgr.Instance.FocusController.OnInputBackReceived += OnBackInput;
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(buttons, _device, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric);
            UIScreenViewMgr.Instance.FocusController.SetFocus(_rateButton, _device, true);
        }

        private void Close()
        {
            foreach (GameObject button in new GameObject[] { _rateButton, _laterButton, _neverButton })
            {
                UIEventDeviceListener.Get(button).onItemReleased -= OnButtonReleased;
            }

            UIScreenViewMgr.Instance.FocusController.OnInputBackReceived -= OnBackInput;
            // Clearing the focus first tells the focused button it lost focus, before the group is
            // dropped.
            UIScreenViewMgr.Instance.FocusController.SetFocus(null, _device, true);
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(_device);

            _popupPanel.SetActive(false);
            IsOpen = false;
        }

        private void OnButtonReleased(GameObject button, Device device)
        {
            if (button == _rateButton)
            {
                Application.OpenURL(kStoreUrl);
                SetDone();
            }
            else if (button == _neverButton)
            {
                SetDone();
            }

            // The later button only closes, so the count goes on and the popup comes back five
            // games later.
            UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
            Close();
        }

        private void OnBackInput(bool isDown, Device device)
        {
            // Only the press of the popup's own device closes it; the release and other devices
            // are ignored.
            if (isDown && device == _device)
            {
                UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eGeneric);
                Close();
            }
        }

        private void SetDone()
        {
            PlayerPrefs.SetInt(kDoneKey, 1);
            PlayerPrefs.Save();
        }
    }
}
