/// <summary>
/// Sellaria_Camera.cs.
/// 
/// Camera behaviour.
/// </summary>

using UnityEngine;


/// <summary>
/// Eases the field of view, a stored offset and the boundary limits from their current values to
/// those of a Zone_Camera. It uses the zone's transition time and advances one frame per Update.
/// </summary>
[System.Serializable]
public class Sellaria_Camera : Sellaria_GameObject
{
    [SerializeField]
    private Camera mo_Camera;
    public Camera po_Camera
    {
        get { return mo_Camera; }
        set { mo_Camera = value; }
    }

    /// <summary>
    /// Only stored and eased here; other code reads it through GetOffset.
    /// </summary>
    private Vector3 mv3_Offset = Vector3.zero;
    public Vector3 GetOffset()
    {
        return mv3_Offset;
    }
    private void SetOffset(Vector3 av3_Offset)
    {
        mv3_Offset = av3_Offset;
    }


    /// <summary>
    /// The 110 default is replaced in Awake by the attached camera's own field of view.
    /// </summary>
    private float mf_FOV = 110.0f;
    private float GetFOV()
    {
        return mf_FOV;
    }
    /// <summary>
    /// Also pushes the value to the Unity Camera, so po_Camera must be set before the first call.
    /// </summary>
    private void SetFOV(float af_FOV)
    {
        mf_FOV = af_FOV;

        po_Camera.fieldOfView = mf_FOV;
    }



    /// <summary>
    /// Reset and started by StartTransition, and advanced by hand inside UpdateTransition with the
    /// frame delta. It therefore does not move while the game is paused.
    /// </summary>
    private Chrono mo_TransitionChrono = new Chrono();
    private float mf_TransitionTime = 0.0f;
    private bool mb_Transitionning = false;
    private bool IsTransitionning()
    {
        return mb_Transitionning;
    }

    /// <summary>
    /// Snapshots taken in StartTransition; UpdateTransition interpolates between them.
    /// </summary>
    private float mf_StartFOV = 0.0f;
    private float mf_TargetFOV = 0.0f;

    private Vector3 mv3_StartOffset = Vector3.zero;
    private Vector3 mv3_TargetOffset = Vector3.zero;

    /// <summary>
    /// Each limit on each axis pairs an enable flag with a value.
    /// </summary>
    [System.Serializable]
    public class CameraBoundaries
    {
        public bool mb_YMinimum = false;
        public float mf_YMinimum = 0.0f;
        public bool mb_YMaximum = false;
        public float mf_YMaximum = 0.0f;

        public bool mb_XMinimum = false;
        public float mf_XMinimum = 0.0f;
        public bool mb_XMaximum = false;
        public float mf_XMaximum = 0.0f;

        public bool mb_ZMinimum = false;
        public float mf_ZMinimum = 0.0f;
        public bool mb_ZMaximum = false;
        public float mf_ZMaximum = 0.0f;

        /// <summary>
        /// Copies field by field, so the start and target snapshots never share an instance with
        /// the zone or with the live boundaries. The argument must not be null.
        /// </summary>
        public void Copy(CameraBoundaries ao_OtherCameraBoundaries)
        {
            mb_YMinimum = ao_OtherCameraBoundaries.mb_YMinimum;
            mf_YMinimum = ao_OtherCameraBoundaries.mf_YMinimum;
            mb_YMaximum = ao_OtherCameraBoundaries.mb_YMaximum;
            mf_YMaximum = ao_OtherCameraBoundaries.mf_YMaximum;

            mb_XMinimum = ao_OtherCameraBoundaries.mb_XMinimum;
            mf_XMinimum = ao_OtherCameraBoundaries.mf_XMinimum;
            mb_XMaximum = ao_OtherCameraBoundaries.mb_XMaximum;
            mf_XMaximum = ao_OtherCameraBoundaries.mf_XMaximum;

            mb_ZMinimum = ao_OtherCameraBoundaries.mb_ZMinimum;
            mf_ZMinimum = ao_OtherCameraBoundaries.mf_ZMinimum;
            mb_ZMaximum = ao_OtherCameraBoundaries.mb_ZMaximum;
            mf_ZMaximum = ao_OtherCameraBoundaries.mf_ZMaximum;
        }
    };
    /// <summary>
    /// Written by StartTransition and UpdateTransition, so it must hold an instance. Unity creates
    /// one for a serialized field of a Serializable class.
    /// </summary>
    public CameraBoundaries mo_CameraBoundaries;
    private CameraBoundaries mo_StartCameraBoundaries = new CameraBoundaries();
    private CameraBoundaries mo_TargetCameraBoundaries = new CameraBoundaries();
    public CameraBoundaries GetCameraBoundaries()
    {
        return mo_CameraBoundaries;
    }



    /// <summary>
    /// Calls base.Awake first so Transform is cached. If no camera is assigned it falls back to a
    /// Camera on the same GameObject; without one, SetFOV throws. SetFOV then syncs mf_FOV with the
    /// camera's real value.
    /// </summary>
    protected override void Awake ()
    {
        base.Awake ();

        if (mo_Camera == null)
        {
            mo_Camera = GetComponent<Camera>();
        }

        SetFOV(mo_Camera.fieldOfView);
        SetOffset(Vector3.zero);
    }


	protected override void Start ()
    {
        base.Start();
	}


    protected override void OnDestroy()
    {
        base.OnDestroy();
    }



    // ============================================================================================================================================
	// TRANSITION BETWEEN ZONE 

    protected override void Update()
    {
        base.Update();

        // base.Update's pause check cannot end this method, so it checks again here.
        if (GameFlowManager.IsPaused())
        {
            return;
        }


        // Transition processus
        if (IsTransitionning())
        {
            UpdateTransition(Time.deltaTime);
        }
    }


    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (GameFlowManager.IsPaused())
        {
            return;
        }
    }


    /// <summary>
    /// Calling this during a transition restarts the timer and eases onward from the values reached
    /// so far.
    /// </summary>
    public void StartTransition(Zone_Camera ao_CameraZone)
    {
        mo_TransitionChrono.Reset();
        mo_TransitionChrono.Start();
        mf_TransitionTime = ao_CameraZone.GetTransitionTime();
		mo_StartCameraBoundaries.Copy(GetCameraBoundaries());
		mo_TargetCameraBoundaries.Copy(ao_CameraZone.GetCameraBoundaries());

		// Start values for X and Y limits that are currently disabled are taken from the camera's
		// position. A limit that switches on then eases in from where the camera is: at x=12, with
		// a target XMax of 20 over one second, XMax is 16 halfway through.
		mo_StartCameraBoundaries.mf_XMaximum = mo_StartCameraBoundaries.mb_XMaximum ? mo_StartCameraBoundaries.mf_XMaximum : GetPosition().x;
		mo_StartCameraBoundaries.mf_XMinimum = mo_StartCameraBoundaries.mb_XMinimum ? mo_StartCameraBoundaries.mf_XMinimum : GetPosition().x;
		mo_StartCameraBoundaries.mf_YMaximum = mo_StartCameraBoundaries.mb_YMaximum ? mo_StartCameraBoundaries.mf_YMaximum : GetPosition().y;
		mo_StartCameraBoundaries.mf_YMinimum = mo_StartCameraBoundaries.mb_YMinimum ? mo_StartCameraBoundaries.mf_YMinimum : GetPosition().y;

		// Enable flags switch to the target at once; only the values ease. Z limits are not
		// interpolated and take the target's values only when the copy at the end of the
		// transition runs.
		mo_CameraBoundaries.mb_XMaximum = mo_TargetCameraBoundaries.mb_XMaximum;
		mo_CameraBoundaries.mb_XMinimum = mo_TargetCameraBoundaries.mb_XMinimum;
		mo_CameraBoundaries.mb_YMaximum = mo_TargetCameraBoundaries.mb_YMaximum;
		mo_CameraBoundaries.mb_YMinimum = mo_TargetCameraBoundaries.mb_YMinimum;

        mf_StartFOV = GetFOV();
        mv3_StartOffset = GetOffset();

        mf_TargetFOV = ao_CameraZone.GetFOV();
        mv3_TargetOffset = ao_CameraZone.GetOffset();

        mb_Transitionning = true;
    }

    /// <summary>
    /// While the timer is below the duration, field of view and offset follow EaseInOutQuad and the
    /// limits follow EaseNone, each called as (time, start, change, duration). With a duration of
    /// zero or less, the first call jumps straight to the targets.
    /// </summary>
    private void UpdateTransition(float af_Time)
    {
        if (mo_TransitionChrono.GetTime() < mf_TransitionTime)
        {
            SetFOV(Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), mf_StartFOV, 
                        mf_TargetFOV - mf_StartFOV,
                        mf_TransitionTime));

            Vector3 lv3_Result = GetOffset();
            lv3_Result.x = Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), mv3_StartOffset.x, 
                                            mv3_TargetOffset.x - mv3_StartOffset.x,
                                            mf_TransitionTime);
            lv3_Result.y = Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), mv3_StartOffset.y, 
                                            mv3_TargetOffset.y - mv3_StartOffset.y,
                                            mf_TransitionTime);
            lv3_Result.z = Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), mv3_StartOffset.z, 
                                            mv3_TargetOffset.z - mv3_StartOffset.z,
                                            mf_TransitionTime);
            SetOffset(lv3_Result);

            mo_CameraBoundaries.mf_XMaximum = Equations.EaseNone(mo_TransitionChrono.GetTime(), mo_StartCameraBoundaries.mf_XMaximum,
                                                                mo_TargetCameraBoundaries.mf_XMaximum - mo_StartCameraBoundaries.mf_XMaximum, 
                                                                mf_TransitionTime);
            mo_CameraBoundaries.mf_XMinimum = Equations.EaseNone(mo_TransitionChrono.GetTime(), mo_StartCameraBoundaries.mf_XMinimum,
                                                                mo_TargetCameraBoundaries.mf_XMinimum - mo_StartCameraBoundaries.mf_XMinimum, 
                                                                mf_TransitionTime);
            mo_CameraBoundaries.mf_YMaximum = Equations.EaseNone(mo_TransitionChrono.GetTime(), mo_StartCameraBoundaries.mf_YMaximum,
                                                                mo_TargetCameraBoundaries.mf_YMaximum - mo_StartCameraBoundaries.mf_YMaximum, 
                                                                mf_TransitionTime);
            mo_CameraBoundaries.mf_YMinimum = Equations.EaseNone(mo_TransitionChrono.GetTime(), mo_StartCameraBoundaries.mf_YMinimum,
                                                                mo_TargetCameraBoundaries.mf_YMinimum - mo_StartCameraBoundaries.mf_YMinimum, 
                                                                mf_TransitionTime);

            mb_Transitionning = (mo_TransitionChrono.GetTime() < mf_TransitionTime);

            // The timer advances after the values are computed, so each frame uses the time before
            // its own delta. With duration 1 and delta 0.5, the frames use t=0 (start), t=0.5
            // (midpoint), then t=1, which reaches the else branch.
            mo_TransitionChrono.Update (af_Time);
        }
        else
        {
            // Sets the exact targets and copies the full target boundaries, including the Z limits
            // and every flag.
            SetFOV(mf_TargetFOV);
            SetOffset(mv3_TargetOffset);
            mo_CameraBoundaries.Copy(mo_TargetCameraBoundaries);
            mb_Transitionning = false;
        }
    }
};
