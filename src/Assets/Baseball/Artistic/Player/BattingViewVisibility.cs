/*
 * Turns its own GameObject on or off from the camera manager's side-camera and mode state. Start
 * launches a coroutine that waits frame by frame until the camera manager exists, then subscribes
 * to its side-camera and mode-change events and applies the current state once. OnDestroy
 * unsubscribes. The serialized hide condition chooses which camera state hides the object.
 */
using UnityEngine;
using System.Collections;

namespace Game {
	public class BattingViewVisibility : MonoBehaviour {

		public enum eHideCondition {
			FirstBaseCameraVisible,
			ThirdBaseCameraVisible,
			BothBaseCameraVisible,
			AlwaysHidden,
			Never
		}

		[SerializeField]
		private eHideCondition 			_hideCondition;
		private bool					_initialized;

		private void Start() {
			StartCoroutine (RegisterEvents ());
		}

		private void OnDestroy () {
			if (ManagerSingleton<CameraManager>.IsValid ()) {
				ManagerSingleton<CameraManager>.Instance.OnSideCameraChange -= SideCameraChange;
				ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
			}
		}

		/// <summary>
		/// Yields one frame at a time, so objects that start before the camera manager still
		/// subscribe; the break ends the coroutine after a single subscription.
		/// </summary>
		IEnumerator RegisterEvents() {
			while (Application.isPlaying) {
				if (!ManagerSingleton<CameraManager>.IsValid ()) {
					yield return null;
				} else {
					ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
					ManagerSingleton<CameraManager>.Instance.OnSideCameraChange += SideCameraChange;
					// init
					SideCameraChange(
						ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_FirstBase),
						ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_ThirdBase)
					);
					break;//kill Coroutine
				}
			}
		}

		private void OnCameraModeChanged(CameraMode mode) {
			SideCameraChange(
				ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_FirstBase),
				ManagerSingleton<CameraManager>.Instance.IsSideCameraActive(eThrowLocation.ke_ThirdBase)
			);
		}

		private void SideCameraChange(bool firstBaseCameraActive, bool thirdBaseCameraActive) {
			// Example: with ThirdBaseCameraVisible and only the third-base camera active, hide is
			// true. AlwaysHidden hides only while the mode is Bat. Never matches no clause, so the
			// object stays active.
			bool hide = 
				(_hideCondition == eHideCondition.AlwaysHidden && ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat) ||
				(firstBaseCameraActive && _hideCondition == eHideCondition.FirstBaseCameraVisible) ||
				(thirdBaseCameraActive && _hideCondition == eHideCondition.ThirdBaseCameraVisible) ||
				(firstBaseCameraActive && thirdBaseCameraActive && _hideCondition == eHideCondition.BothBaseCameraVisible);
			
			gameObject.SetActive (!hide);
		}
	}
}
