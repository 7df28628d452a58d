/*
 * At Start, spawns the body prefab, attaches it to this object, then spawns the hat prefab and
 * attaches it to the body's head joint.
 */
namespace Game
{
  using UnityEngine;

  public class MatrixTest : MonoBehaviour
  {
    #region CONSTANTS
    private const string _kPelvisJointPath = "joint_Char/joint_Pelvis";
    private const string _kTorsoBJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB";
    private const string _kHeadJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_Neck/joint_Head"; 
    #endregion // CONSTANTS

    #region INSPECTOR
    [SerializeField]
    private GameObject bodyPrefab;

    [SerializeField]
    private GameObject hatPrefab;
    #endregion // INSPECTOR

    private void Start()
    {
      GameObject body = (GameObject)GameObject.Instantiate(bodyPrefab);
      Animator bodyAnim = body.GetComponentInChildren<Animator>();
      // The path is looked up from the Animator's transform, not from the body root, so it must
      // match the rig under the Animator.
      Transform head = bodyAnim.transform.Find(_kHeadJointPath);

      Utilities.AttachObjectToTarget(body.transform, this.transform);

      GameObject hat = (GameObject)GameObject.Instantiate(hatPrefab);

      Utilities.AttachObjectToTarget(hat.transform, head);
    }
  }
}
