/*
 * Holds a patrol route as an array of transforms and a current index, plus a movement speed and a
 * move target exposed through accessors. While the game is unpaused, Update advances to the next
 * patrol point whenever the at-destination flag is set, wrapping back to the start. FixedUpdate,
 * as written, does nothing beyond its pause check.
 */
using UnityEngine;

public class Patroller : MonoBehaviour
{
    public float        mf_MovementSpeed  = 5F;

    int                 mi_CurrentPatrolPoint;
    public Transform[]  mto_PatrolPoints;
    bool                mb_AtDestination;
    CustomMessageManager mo_CustomMessageManager;

    Vector3             mv3_MoveTarget;
    public float        GetMovementSpeed(){ return mf_MovementSpeed; }
    public Vector3      GetMoveTarget() { return mv3_MoveTarget; }
    public void         SetMoveTarget(Vector3 av3_MoveTarget){ mv3_MoveTarget = av3_MoveTarget; }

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
        if(GameFlowManager.IsPaused())
            return;

        if(mto_PatrolPoints != null
        && mto_PatrolPoints.Length > 0
        && mb_AtDestination)
        {
            // The modulo wraps the route: with 3 points the index goes 0, 1, 2, 0. Each Update in
            // which the flag stays set advances one more point.
            mi_CurrentPatrolPoint = (mi_CurrentPatrolPoint + 1) % mto_PatrolPoints.Length;
        }
    }
	
    protected virtual void FixedUpdate()
    {
        if(GameFlowManager.IsPaused())
            return;

        if(!mb_AtDestination)
        {

        }
    }
}
