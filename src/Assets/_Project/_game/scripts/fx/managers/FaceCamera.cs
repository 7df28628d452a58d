using UnityEngine;
using Game;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Class for objects that want to face the camera
    /// </summary>
    public class FaceCamera : Sellaria_GameObject
    {
        public FaceCamera()
            : base()
        {
        }

        protected override void Update()
        {
            // This runs every frame, so the object follows camera moves and mode changes.
            Camera cam = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
            FaceDirection(-cam.transform.forward);
        }
    }
}
