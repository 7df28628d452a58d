/*
 * Switches components and objects on or off whenever the camera mode changes, using one
 * configuration per mode. The configuration is picked by the mode's numeric value. The component
 * subscribes to CameraManager in Awake and drops both subscriptions when BallGameModel raises
 * OnUnsetupCompleted.
 */
namespace Game
{
  using UnityEngine;

  public class MobileCameraModeOptimizer : MonoBehaviour
  {
    [System.Serializable]
    public class CameraModeConfiguration
    {
      public MonoBehaviour[] MonoBehaviourToDeactivate;

      public MonoBehaviour[] MonoBehaviourToActivate;

      public GameObject[] GameObjectToDeactivate;

      public GameObject[] GameObjectToActivate;
    }

    public CameraModeConfiguration[] Configurations;

    private void Awake()
    {
      ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += this.OnCameraModeChanged;
      ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted += this.OnUnsetupCompleted;
    }

    public void OnUnsetupCompleted()
    {
      // After this runs, later camera mode changes no longer reach this component.
      ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted -= this.OnUnsetupCompleted;
      ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= this.OnCameraModeChanged;
    }

    private void OnCameraModeChanged(CameraMode cameraMode)
    {
      // None and Count are skipped, and every other mode needs an entry in Configurations at its
      // enum value; for example, a mode with value 2 reads Configurations[2].
      if (cameraMode != CameraMode.None && cameraMode != CameraMode.Count)
      {
        // Activations run after deactivations, so an item listed in both arrays of one
        // configuration ends up enabled.
        foreach (MonoBehaviour monoBehaviour in this.Configurations[(int)cameraMode].MonoBehaviourToDeactivate)
        {
          monoBehaviour.enabled = false;
        }

        foreach (MonoBehaviour monoBehaviour in this.Configurations[(int)cameraMode].MonoBehaviourToActivate)
        {
          monoBehaviour.enabled = true;
        }

        foreach (GameObject target in this.Configurations[(int)cameraMode].GameObjectToDeactivate)
        {
          target.SetActive(false);
        }

        foreach (GameObject target in this.Configurations[(int)cameraMode].GameObjectToActivate)
        {
          target.SetActive(true);
        }
      }
    }
  }
}
