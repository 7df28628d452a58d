using UnityEngine;
using GameFramework;

namespace Game
{
	/// <summary>
	/// The stadium's scoreboard: gives the main camera the place it looks at the scoreboard from.
	/// </summary>
	public class Scoreboard : Sellaria_GameObject
	{
		[SerializeField]
		private Transform _cameraTransform;

		public Transform CameraTransform { get { return _cameraTransform; } }

		// The cameras are created with the game, after the stadium: the scoreboard gives its camera place once they exist
		private bool _registered = false;

		protected override void Update()
		{
			base.Update();

			if(!_registered && ManagerSingleton<CameraManager>.IsValid())
			{
				_registered = true;

				MainCamera mainCamera = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main).GetComponent<MainCamera>();
				CameraMode currentMode = mainCamera.CurrentMode;
				mainCamera.SetScoreboardCamera(this);
				// Setting the scoreboard place selects the scoreboard mode data: the camera stays in its mode
				mainCamera.ChangeMode(currentMode);
			}
		}
	}
}
