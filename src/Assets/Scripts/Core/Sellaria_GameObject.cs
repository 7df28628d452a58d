/// <summary>
/// Sellaria_GameObject.cs.
/// 
/// Wrapper of gameObject
/// </summary>
using UnityEngine;

/// <summary>
/// Caches the GameObject's Transform and routes Unity's physics and trigger messages to public
/// Handle methods that subclasses override. Subclasses call base.Update, base.FixedUpdate and
/// base.LateUpdate, each of which checks GameFlowManager.IsPaused.
/// </summary>
public class Sellaria_GameObject : MonoBehaviour
{
    //Transform
    protected new Transform __transform;
    /// <summary>
    /// Stays null until Awake has run, and every transform helper below reads it. A subclass that
    /// overrides Awake must call base.Awake first, or those helpers throw a NullReferenceException.
    /// </summary>
    protected Transform Transform
    {
        get { return __transform; }
        private set { __transform = value; }
    }

    //Debug
    public bool mb_Debug = false;

    //Application State
    protected bool mb_IsQuitting = false;


    // ============================================================================================================================================
    // MONOBEHAVIOUR  METHODS


    protected virtual void Awake()
    {
        Transform = gameObject.transform;
    }

    protected virtual void Start() { }

    protected virtual void OnDestroy() { }

    /// <summary>
    /// Destroys the whole GameObject, not just this component. Object.Destroy defers the removal to
    /// the end of the current frame.
    /// </summary>
    public virtual void Destroy() { Object.Destroy(this.gameObject); }

    public virtual void Sellaria_Reset() { }

    /// <summary>
    /// The early return only leaves this method and cannot stop the code in an override. An
    /// override that calls base.Update still needs its own pause check, as Sellaria_Camera does.
    /// </summary>
    protected virtual void Update()
    {
        if (GameFlowManager.IsPaused())
        {
            return;
        }
    }

    protected virtual void FixedUpdate()
    {
        if (GameFlowManager.IsPaused())
        {
            return;
        }
    }

    protected virtual void LateUpdate()
    {
        if (GameFlowManager.IsPaused())
        {
            return;
        }
    }



    // ============================================================================================================================================
    // TRANSFORM

    public Transform GetTransform()
    {
        return Transform;
    }


    /// <summary>
    /// Position and rotation are set in world space, but scale is copied from localScale to
    /// localScale. The world scale therefore matches the source only when both objects sit under
    /// parents with the same scale.
    /// </summary>
    public void SetTransform(Transform ao_Transform)
    {
        SetPosition(ao_Transform.position);
        SetRotation(ao_Transform.rotation);
        SetScale(ao_Transform.localScale);
    }


    public Vector3 GetTransform_Forward()
    {
        return Transform.forward;
    }


    public Quaternion GetTransform_Rotation()
    {
        return Transform.rotation;
    }


    public Vector3 GetTransform_Up()
    {
        return Transform.up;
    }


    public Vector3 GetTransform_Right()
    {
        return Transform.right;
    }


    public Vector3 GetTransform_Scale()
    {
        return Transform.localScale;
    }


    public void SetScale(Vector3 av3_Scale)
    {
        Transform.localScale = av3_Scale;
    }


    public Vector3 GetPosition()
    {
        return Transform.position;
    }


    public Vector2 GetXZPosition()
    {
        return VectorTools.Vector3ToXZVector2(Transform.position);
    }


    public void SetPosition(Vector3 av3_Position)
    {
        Transform.position = av3_Position;
    }


    /// <summary>
    /// Keeps the current height. For example, at (1,5,2) a call with (3,0,4) moves the object to
    /// (3,5,4).
    /// </summary>
    public void SetPosition_XZ(Vector3 av3_Position)
    {
        av3_Position.y = Transform.position.y;
        SetPosition(av3_Position);
    }


    /// <summary>
    /// Whatever height VectorTools gives the converted vector, it is overwritten with the current
    /// height before the move.
    /// </summary>
    public void SetPosition_XZ(Vector2 av2_Position)
    {
        Vector3 lv3_NewPosition = VectorTools.XZVector2ToVector3(av2_Position);
        lv3_NewPosition.y = Transform.position.y;
        SetPosition(lv3_NewPosition);
    }


    /// <summary>
    /// Only x and z come from the direction to the target; the y of the current forward is kept.
    /// For example, with forward (0,0.5,1) and target direction (2,9,0), forward becomes (2,0.5,0),
    /// which Unity normalises.
    /// </summary>
    public void FaceTarget(Sellaria_GameObject o_Target)
    {
        Vector3 lv3_TargetDirection = o_Target.GetPosition() - GetPosition();
        Vector3 lv3_NewDirection = Transform.forward;
        lv3_NewDirection.x = lv3_TargetDirection.x;
        lv3_NewDirection.z = lv3_TargetDirection.z;
        Transform.forward = lv3_NewDirection;
    }


    public void FaceTarget(Vector3 av3_Target)
    {
        Vector3 lv3_TargetDirection = av3_Target - GetPosition();
        Vector3 lv3_NewDirection = Transform.forward;
        lv3_NewDirection.x = lv3_TargetDirection.x;
        lv3_NewDirection.z = lv3_TargetDirection.z;
        Transform.forward = lv3_NewDirection;
    }


    /// <summary>
    /// Same mixing as FaceTarget, but on the up axis: up keeps its current y and takes x and z from
    /// the direction to the target.
    /// </summary>
    public void UpFaceTarget(Vector3 av3_Target)
    {
        Vector3 lv3_TargetDirection = av3_Target - GetPosition();
        Vector3 lv3_NewDirection = Transform.up;
        lv3_NewDirection.x = lv3_TargetDirection.x;
        lv3_NewDirection.z = lv3_TargetDirection.z;
        Transform.up = lv3_NewDirection;
    }


    public void FaceDirection(Vector3 av3_Direction)
    {
        Transform.forward = av3_Direction;
    }


    /// <summary>
    /// The target point becomes a direction from the current position. The clamped turn itself is
    /// computed by VectorTools.TurnToward.
    /// </summary>
    public void TurnTowardTarget(Vector3 av3_Target, Vector3 av3_RotationAxis, float af_Degrees)
    {
        Transform.forward = VectorTools.TurnToward(Transform.forward, av3_Target - GetPosition(), av3_RotationAxis, af_Degrees);
    }
    

    public void TurnTowardDirection(Vector3 av3_Direction, Vector3 av3_RotationAxis, float af_Degrees)
    {
        Transform.forward = VectorTools.TurnToward(Transform.forward, av3_Direction, av3_RotationAxis, af_Degrees);
    }


    public void SetTransform_Up(Vector3 av3_Direction)
    {
        Transform.up = av3_Direction.normalized;
    }


    /// <summary>
    /// Flattens the direction onto the horizontal plane. Directions shorter than 0.01, whose
    /// squared length is at most 0.0001, leave the facing unchanged, so a zero or vertical
    /// direction is never assigned to forward.
    /// </summary>
    public void FaceDirection_XZ(Vector3 av3_Direction)
    {
        av3_Direction.y = 0.0f;
        if (av3_Direction.sqrMagnitude > 0.0001f)
        {
            FaceDirection(av3_Direction);
        }
    }


    /// <summary>
    /// Replaces the whole rotation with a yaw about world up, so any pitch or roll is lost.
    /// </summary>
    public void SetRotation(float f_Degrees)
    {
        Transform.rotation = Quaternion.AngleAxis(f_Degrees, Vector3.up);
    }


    public void SetRotation(Quaternion ao_Orientation)
    {
        Transform.rotation = ao_Orientation;
    }


    /// <summary>
    /// Euler angles come back in the 0 to 360 range, so after SetRotation(-90) this returns 270.
    /// </summary>
    public float GetOrientation()
    {
        return Transform.rotation.eulerAngles.y;
    }


    public Quaternion GetRotation()
    {
        return Transform.rotation;
    }


    // Wrapper
    public virtual void SetActive(bool ab_active)
    {
        gameObject.SetActive(ab_active);
    }



    // ============================================================================================================================================
    // PHYSIC

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Each collision message is forwarded to a public virtual Handle method. Subclasses
        // override those methods, and other code can call them directly.
        HandleOnCollisionEnter(collision);
    }
    protected virtual void OnCollisionExit(Collision collision)
    {
        HandleOnCollisionExit(collision);
    }
    protected virtual void OnCollisionStay(Collision collision)
    {
        HandleOnCollisionStay(collision);
    }

    public virtual void HandleOnCollisionEnter(Collision collision)
    {
    }
    public virtual void HandleOnCollisionExit(Collision collision)
    {
    }
    public virtual void HandleOnCollisionStay(Collision collision)
    {
    }


    /// <summary>
    /// Trigger messages are forwarded to the public Handle methods in the same way as collisions.
    /// </summary>
    protected virtual void OnTriggerEnter(Collider other)
    {
        HandleOnTriggerEnter(other);
    }
    protected virtual void OnTriggerExit(Collider other)
    {
        HandleOnTriggerExit(other);
    }
    protected virtual void OnTriggerStay(Collider other)
    {
        HandleOnTriggerStay(other);
    }

    public virtual void HandleOnTriggerEnter(Collider other)
    {
    }
    public virtual void HandleOnTriggerExit(Collider other)
    {
    }
    public virtual void HandleOnTriggerStay(Collider other)
    {
    }



    // ============================================================================================================================================
    // DEBUG

    protected void OutputString(string asz_String)
    {
        Debug.Log(string.Format("{0}\n", asz_String));
    }
    /// <summary>
    /// Logs only when mb_Debug is set in the inspector; OutputString logs unconditionally.
    /// </summary>
    public void GameObjectDebug(string asz_debugString)
    {
        if (mb_Debug)
        {
            Debug.Log(string.Format("{0}\n", asz_debugString));
        }
    }


    
    //Detect if the Application is Quitting
    void OnApplicationQuit()
    {
        // Unity sends OnApplicationQuit before objects are torn down on exit, so an OnDestroy
        // override can read this flag to tell a quit from an ordinary destroy.
        mb_IsQuitting = true;
    }
}
