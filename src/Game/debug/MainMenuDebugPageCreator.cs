/*
 * Unity component whose Awake and OnDestroy hooks are empty, so it does nothing.
 */
using UnityEngine;
using GameFramework.debug;
using GameFramework.debug.control;

namespace Game.debug
{
  public class MainMenuDebugPageCreator : MonoBehaviour
  {
    public void Awake()
    {
    }

    void OnDestroy()
    {
    }
  }
}
