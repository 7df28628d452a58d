/*
 * Replaces shaders on this renderer's shared materials by index and turns shadows off at Awake.
 * Null entries in ShaderToUse leave that slot's shader as it was. Shared materials are assets, so
 * every renderer using them changes too.
 */
using UnityEngine;

public class MobileRendererOptimizer : MonoBehaviour
{
  public Shader[] ShaderToUse;

  public void Awake()
  {
    Renderer component = base.GetComponent<Renderer>();
    for (int i = 0; i < this.ShaderToUse.Length; i++)
    {
      if (this.ShaderToUse[i] != null)
      {
        component.sharedMaterials[i].shader = this.ShaderToUse[i];
      }
    }

    component.receiveShadows = false;
    component.castShadows = false;
  }
}
