/*
 * Destroys the referenced component when this object wakes, if one is set.
 */
using UnityEngine;

public class MobileScriptRemover : MonoBehaviour
{
  public MonoBehaviour ToRemoveOnMobile;

  public void Awake()
  {
    if (this.ToRemoveOnMobile != null)
    {
      Object.Destroy(this.ToRemoveOnMobile);
    }
  }
}
