/*
 * Swings the object about its z axis between roughly -AngleToRotate and +AngleToRotate degrees at
 * Speed degrees per second, and reverses on the frame it leaves the current direction's range.
 */
using UnityEngine;

public class RotateTutorialSequence : MonoBehaviour
{
  public float AngleToRotate = 10f;

  public float Speed = 10f;

  private float _side = 1f;

  private void Update()
  {
    // The wider 2×angle bands let each direction start where the other stopped, since Euler z
    // wraps between 0 and 360.
    if ((this.transform.localRotation.eulerAngles.z < this.AngleToRotate || this.transform.localRotation.eulerAngles.z > 360 - 2 * this.AngleToRotate) && this._side > 0f)
    {
      this.transform.Rotate(new Vector3(0f, 0f, 1f), Time.deltaTime * this.Speed);
    }
else
    if ((this.transform.localRotation.eulerAngles.z < 2 * this.AngleToRotate || this.transform.localRotation.eulerAngles.z > 360 - this.AngleToRotate) && this._side < 0f)
    {
      this.transform.Rotate(new Vector3(0f, 0f, 1f), Time.deltaTime * -this.Speed);
    }
  else
    {
      this._side *= -1f;
    }
  }
}
