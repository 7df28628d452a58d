/*
 * Replaces the base spin with a stepwise sweep. In Update, the object's up vector swings within
 * the XY plane toward a list of target angles, each with its own speed and a pause after it is
 * reached. FixedUpdate is overridden only to keep the base class's constant rotation from running.
 * All three arrays are read with the same index, so they need matching lengths.
 */
using UnityEngine;

public class Rotator_Clamped : Rotator 
{
    int mi_CurrentTargetAngleIndex;
    public float[] mtf_Angles;
    public float[] mtf_Speeds;
    public float[] mtf_WaitTimes;

    Timer           mo_WaitTimer = new Timer();

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void Update()
    {
        if(GameFlowManager.IsPaused())
            return;

        // While a wait is running, the timer advances and no rotation happens.
        if(!mo_WaitTimer.IsDone())
        { 
            mo_WaitTimer.Update(Time.deltaTime);
            return;
        }

        float f_TargetAngle = VectorTools.ClampAngle_0_360(mtf_Angles[mi_CurrentTargetAngleIndex]);
        float f_UpVectorAngle = VectorTools.GetAbsoluteAngle_XY(GetTransform().up);
        float f_RotationSpeed = mtf_Speeds[mi_CurrentTargetAngleIndex];
        float f_WaitTime = mtf_WaitTimes[mi_CurrentTargetAngleIndex];

        float f_NewAngle = 0.0F;
        if (f_RotationSpeed > 0F)
        {
            // For positive speeds the target is unwrapped to lie ahead of the current angle: a
            // current angle of 350 with target 10 turns the target into 370, so the sweep climbs
            // through 360.
            if (f_TargetAngle < f_UpVectorAngle)
                f_TargetAngle += 360F;
            f_NewAngle = f_UpVectorAngle + f_RotationSpeed * Time.deltaTime;
           if (f_NewAngle > f_TargetAngle)
            {
                // Any overshoot is clamped to the target. The next target is then chosen
                // cyclically, and the wait time of the target just reached starts.
                f_NewAngle = f_TargetAngle;
                mi_CurrentTargetAngleIndex = (mi_CurrentTargetAngleIndex + 1) % mtf_Angles.Length;

                mo_WaitTimer.Start(f_WaitTime);
            }
        }
        else
        {
            // For negative speeds the current angle is unwrapped instead: a current angle of 10
            // with target 350 becomes 370, so the sweep descends to 350.
            if (f_TargetAngle > f_UpVectorAngle)
                f_UpVectorAngle += 360F;
            f_NewAngle = f_UpVectorAngle + f_RotationSpeed * Time.deltaTime;
            if (f_NewAngle < f_TargetAngle)
            {
                f_NewAngle = f_TargetAngle;
                mi_CurrentTargetAngleIndex = (mi_CurrentTargetAngleIndex + 1) % mtf_Angles.Length;

                mo_WaitTimer.Start(f_WaitTime);
            }
        }

        // Unwrapped values above 360 are brought back into range before the up vector is rebuilt
        // from the angle.
        f_NewAngle = VectorTools.ClampAngle_0_360(f_NewAngle);
        Vector3 v3_NewUp = VectorTools.GetXYVector3(Mathf.Deg2Rad * f_NewAngle, 1F);
        GetTransform().up = v3_NewUp.normalized;

    }

    protected override void FixedUpdate()
    {
        if(GameFlowManager.IsPaused())
            return;
        
    }
}
