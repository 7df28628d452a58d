/*
 * Spins the object at a constant rate about a fixed axis during physics steps, skipping while
 * paused. Subclasses reach the cached transform through GetTransform.
 */
using UnityEngine;



public class Rotator : MonoBehaviour
{
    Transform mo_Transform;


    public Vector3  mv3_RotationAxis  = new Vector3(0F,0F,1F);
    public float    mf_RotationSpeed  = -5F;
  


    // Use this for initialization 
    protected virtual void Awake()
    {
       mo_Transform = gameObject.transform;
    }

    // Use this for initialization
    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }
    protected Transform GetTransform() { return mo_Transform; }

    protected virtual void Update()
    {
        if(GameFlowManager.IsPaused())
            return;
    }

    protected virtual void FixedUpdate()
    {
        if(GameFlowManager.IsPaused())
            return;

        // With the defaults it turns 5 degrees per second about the local z axis in the negative
        // direction; the transform cached in Awake must already exist.
        mo_Transform.Rotate(mv3_RotationAxis, mf_RotationSpeed * Time.fixedDeltaTime);
    }
}
