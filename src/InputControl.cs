using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for touch controls. Touches reach a control only through the InputController's
/// assigned-touch map, and the zone tests need a Collider on the same object.
/// </summary>
public class InputControl : MonoBehaviour
{
	public enum eAxis
	{
		ke_None = -1,
		ke_A = 0,
		ke_B,
		ke_C,
		ke_Count
	};

	public enum eControlMode
	{
		ke_None = -1,
		ke_Normal = 0,

		// Add more modes here.
		ke_Cutscene = 1,
		ke_Pause = 2,

		ke_Count = 3
	};

	protected Transform mo_Transform;		// Cache first transform since it is called a lot.

	public bool mb_TakeTouch;

	public eAxis me_MappedAxis = eAxis.ke_None;	// overall axis this input controler is mapping onto.

	public Buttons.eButtonID me_MappedButton = Buttons.eButtonID.ke_None;

	Collider mo_Collider;															// Caching collider for collider detection.

	//Control Modes
	public eControlMode[] mte_ActiveControlModes;
	private int mi_ActiveControlModesFlags;

	protected virtual void Awake()
	{
		// Cache the first tranform to reduce dcalls
		mo_Transform = this.transform;

		// One bit per listed mode; an empty array leaves the flags at zero. Example: Normal and
		// Pause give 1<<0 | 1<<2 = 5. The & 0x1f puts ke_None (-1) at bit 31.
		for(int i = 0; i < mte_ActiveControlModes.Length; i++)
		{
			mi_ActiveControlModesFlags |= 1 << ((int)mte_ActiveControlModes[i] & 0x1f);
		}

		mo_Collider = GetComponent<Collider>();
	}

	protected virtual void Start ()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public Collider GetCollider()
	{
		return(mo_Collider);
	}

	// Update is called once per frame
	protected virtual void Update ()
	{
	}

	protected virtual void FixedUpdate ()
	{
	}

	protected virtual void LateUpdate ()
	{
	}

	/// <summary>
	/// Every camera is tried, last first; one hit from any camera with any current touch is enough.
	/// </summary>
	public bool HasTouchInZone()
	{
		// Early dismissal based on a collider
		for(int i = Camera.allCameras.Length - 1; i >= 0; i--)
		{
			Camera	lo_Camera = Camera.allCameras[i];

			foreach (TouchInfo lo_Touch in InputController.GetInstance().GetTouchList())
			{
				Ray r = lo_Camera.ScreenPointToRay(lo_Touch.GetPosition());
				// Tests the axis-aligned bounds box, not the collider shape, so the corners of a
				// rotated collider also count.
				var bounds = GetCollider().bounds;
				if (bounds.IntersectRay(r))
					return(true);
			}
		}

		return(false);
	}

	public bool IsTouchInZone(Vector2 av2_touchPosition)
	{
		// Check with the collision volume.
		// Early dismissal
		for(int i = Camera.allCameras.Length - 1; i >= 0; i--)
		{
			Camera	lo_Camera = Camera.allCameras[i];

			Ray r = lo_Camera.ScreenPointToRay(av2_touchPosition);
			if (GetCollider().bounds.IntersectRay(r))
			{
				return(true);
			}
		}

		return (false);
	}

	/// <summary>
	/// Null until the controller first assigns a touch to this control; afterwards the same list,
	/// emptied as touches end.
	/// </summary>
	public List<InputController.sAssignedTouch> AssignedTouches
	{
		get
		{
			return (InputController.GetInstance().GetAssignedTouches(this));
		}
	}

	// Check if the object's control modes flags are contained
	// by the currently active control modes defined by the InputController
	private bool IsInActiveMode()
	{
		// C# masks the shift count to 5 bits, the same range Awake uses.
		int l_check = 1 << (int)InputController.GetInstance().CurrentMode;

		return (0 < (l_check & mi_ActiveControlModesFlags));
	}

	public virtual void SetAxis(eAxis axis, Vector2 value)
	{
		// Invert
		value.x = -value.x;
		value.y = -value.y;
		InputController.GetInstance().SetAxis(me_MappedAxis, value);
	}

	public void EnableCollider(bool ab_Enable)		/* Used to disable the Flop back button */
	{
		mo_Collider.enabled = ab_Enable;
	}

	public bool IsColliderEnabled()				/* Used to disable the Flop back button */
	{
		return(mo_Collider.enabled);
	}
}
