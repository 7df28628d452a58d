/*
 * Destroys its GameObject in the first Update after SelfDestruct sets the flag, which can also be
 * set directly.
 */
using UnityEngine;


public class SelfDestructSwitch : MonoBehaviour
{
    public bool mb_SelfDestruct;

    public void SelfDestruct(){ mb_SelfDestruct = true; }

    protected virtual void Awake()
    {

    }


    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void Update()
    {
        // Unlike FixedUpdate, this check runs while the game is paused, so a pause does not hold
        // back destruction.
        if(mb_SelfDestruct)
        {
            GameObject.Destroy(gameObject);
        }
    }

    protected virtual void FixedUpdate()
    {
        if(GameFlowManager.IsPaused())
            return;

         
    }
}
