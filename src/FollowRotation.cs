/*
 * Each physics step, turns this object so that its pitch, yaw and roll each chase the target's,
 * with the step for each axis growing with the remaining gap. For each Euler angle, the absolute
 * difference d gives a step size q·d² + l·d + c from the three serialized coefficients, which
 * MoveToTargetAngle then applies. Nothing happens while the game is paused or when no target is
 * set.
 */
using UnityEngine;



public class FollowRotation : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake; FixedUpdate depends on it.
    /// </summary>
    Transform mo_Transform;

    [SerializeField]
    Transform mo_Target;
    public Transform         Target                    { get { return mo_Target; } }
    [SerializeField] float   mf_FollowAngularSpeed_Quadratic   = 0.5F;
    public float             FollowAngularSpeed_Quadratic      { get { return mf_FollowAngularSpeed_Quadratic; } }
    [SerializeField] float   mf_FollowAngularSpeed_Linear = 0.75F;
    public float             FollowAngularSpeed_Linear    { get { return mf_FollowAngularSpeed_Linear; } }
    [SerializeField] float   mf_FollowAngularSpeed_Constant        = 0F;
    public float             FollowAngularSpeed_Constant   { get { return mf_FollowAngularSpeed_Constant; } }

    protected virtual void Awake()
    {
        mo_Transform = transform;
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
    }

    protected virtual void FixedUpdate()
    {
        if(GameFlowManager.IsPaused())
            return;

        if(Target != null)
		{
            // The angles are edited on a copy and written back together at the end.
            Vector3 v3_FollowerYPR = mo_Transform.rotation.eulerAngles; 
            
            //Follow pitch            
            float f_DeltaPitch = Mathf.Abs(VectorTools.GetAngleBetween(v3_FollowerYPR.x, Target.rotation.eulerAngles.x));
            // With the defaults (0.5, 0.75, 0), a gap of 10 gives 50 + 7.5 = 57.5 and a gap of 2
            // gives 2 + 1.5 = 3.5, so large gaps close much faster. The value is not scaled by the
            // time step here.
            float f_FollowAngularSpeed_Pitch = FollowAngularSpeed_Quadratic * f_DeltaPitch * f_DeltaPitch + FollowAngularSpeed_Linear * f_DeltaPitch + FollowAngularSpeed_Constant;
            v3_FollowerYPR.x = Utilities.MoveToTargetAngle(v3_FollowerYPR.x, Target.rotation.eulerAngles.x, f_FollowAngularSpeed_Pitch);
            
            //Follow yaw
            float f_DeltaYaw = Mathf.Abs(VectorTools.GetAngleBetween(v3_FollowerYPR.y, Target.rotation.eulerAngles.y));
            float f_FollowAngularSpeed_Yaw = FollowAngularSpeed_Quadratic * f_DeltaYaw * f_DeltaYaw + FollowAngularSpeed_Linear * f_DeltaYaw + FollowAngularSpeed_Constant;
            v3_FollowerYPR.y = Utilities.MoveToTargetAngle(v3_FollowerYPR.y, Target.rotation.eulerAngles.y, f_FollowAngularSpeed_Yaw);

            //Follow roll
            float f_DeltaRoll = Mathf.Abs(VectorTools.GetAngleBetween(v3_FollowerYPR.z, Target.rotation.eulerAngles.z));
            float f_FollowAngularSpeed_Roll = FollowAngularSpeed_Quadratic * f_DeltaRoll * f_DeltaRoll + FollowAngularSpeed_Linear * f_DeltaRoll + FollowAngularSpeed_Constant;
            v3_FollowerYPR.z = Utilities.MoveToTargetAngle(v3_FollowerYPR.z, Target.rotation.eulerAngles.z, f_FollowAngularSpeed_Roll);
            
            // The new rotation is rebuilt from the three adjusted angles and applied in one
            // assignment.
            Quaternion q;
            q = new Quaternion();
            q.eulerAngles = v3_FollowerYPR;
            mo_Transform.rotation = q;
		}
    }
}
