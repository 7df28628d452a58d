/*
 * Sets the scene's ambient light colour from AmbiantColor when this object wakes.
 */
using UnityEngine;

public class MobileSceneRenderSettingsOptimizer : MonoBehaviour
{
  public Color AmbiantColor;

  public void Awake()
  {
    RenderSettings.ambientLight = this.AmbiantColor;
  }
}
