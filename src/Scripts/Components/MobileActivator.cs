/*
 * Sets this object's active state from ActivateOnMobile when it wakes, so false hides it.
 */
using UnityEngine;

public class MobileActivator : MonoBehaviour
{
  public bool ActivateOnMobile;

  public void Awake()
  {
    base.gameObject.SetActive(this.ActivateOnMobile);
  }
}
