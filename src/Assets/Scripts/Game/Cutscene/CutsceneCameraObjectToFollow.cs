/*
 * Registers itself with the cutscene manager as the joint holder on wake and parents the cutscene
 * camera to that joint at zero local offset, so the camera moves with the joint's animation; if no
 * cutscene camera exists, nothing is parented.
 */
using UnityEngine;

namespace Game
{
    public class CutsceneCameraObjectToFollow : Sellaria_GameObject
    {
        [SerializeField]
        private Transform _jointToFollow = null;

        [SerializeField]
        private Animator _animator = null;
        public Animator Animator { get { return _animator; } }


        protected override void Awake()
        {
            base.Awake();

            ManagerSingleton<CutsceneManager>.Instance.CameraObjectJointToFollow = this;
            SetupCutsceneCameraOnJoint();
        }

        private void SetupCutsceneCameraOnJoint()
        {
            Camera cutsceneCam = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Cutscene);
            if (cutsceneCam != null)
            {
                cutsceneCam.transform.parent = _jointToFollow;
                cutsceneCam.transform.localPosition = Vector3.zero;
            }
        }
    }
}
