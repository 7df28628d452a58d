/*
 * Forwards an OnClick message to OnShouldOpen, which does nothing until assigned.
 */
using UnityEngine;
using System;

public class DebugMenuOpener : MonoBehaviour
{
  public Action OnShouldOpen = () => { return; };

  private void OnClick()
  {
    OnShouldOpen();
  }
}
