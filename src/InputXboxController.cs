using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton hub: GetInstance returns the last instance to run Awake, and null once any instance is
/// destroyed. It is itself an InputControl, so it can own the touches that no control takes.
/// </summary>
[RequireComponent(typeof(Transform))]
[AddComponentMenu("BRIVERIO/Controls/Joystick")]
public class InputController : InputControl
{
	private const int ki_NumMouseButtons = 2;
	public const float mf_CollisionRayLength = 200f;
	private const int ki_TouchListInitialSize = 10;
	private const int ki_AssignmentTouchListInitialSize = 1;					// Usually 1 to one since only one touch per control is allow, but if touch bleeding occourred it will be more than one.

	public Camera mo_DefaultCamera;

	private static InputController mo_Instance;
	private	Vector2[] mv2_Axis;

	private bool[]	mb_AxisValid;

	public LayerMask mo_ClickableLayers;

	public bool mb_Enabled = true;

	public  int mi_NumMappableTouches = 1;											// The number of touches you want this controller current support, any new touches will be ignored

	List<TouchInfo> mto_Touches;													// List of all active touches

	System.Collections.Generic.Dictionary<InputControl,
					System.Collections.Generic.List<sAssignedTouch>> mto_AssignedTouchMap;			// A data structure use to keep track of all the inputcontrols and its assigned touches.  One input control
																									// can potenentially be assigned multiple touches:  Because of BLEED over, where the touch moves outside the region and back to the control
																									// while the finger is still on the screen.

	System.Collections.Generic.Dictionary<InputControl,
					System.Collections.Generic.List<sAssignedTouch>> mto_AssignedTouchToRemoveMap;

	System.Collections.Generic.List<InputControl> mto_InputControlsToRemove;

	System.Collections.Generic.List<TouchInfo> mto_NewTouches;
	System.Collections.Generic.List<TouchInfo> mto_TouchesToRemove;

	InputControl.eControlMode me_CurrentMode = eControlMode.ke_None;				// Defines the current state of control... Normal vs Cutscene vs pause

	Buttons mo_Buttons;
	TouchTargets mo_TouchTargets;

	protected override void Awake()
	{
		base.Awake();

		mo_Instance = this;

		// init the touch map.
		mto_AssignedTouchMap = new System.Collections.Generic.Dictionary<InputControl,
			System.Collections.Generic.List<sAssignedTouch>>();

		mto_Touches = new System.Collections.Generic.List<TouchInfo>(ki_TouchListInitialSize);			// The initial reservation of data would be the number of touches

		mto_NewTouches = new System.Collections.Generic.List<TouchInfo>(ki_TouchListInitialSize);			// The initial reservation of data would be the number of touches

		mto_TouchesToRemove = new System.Collections.Generic.List<TouchInfo>(ki_TouchListInitialSize);

		mto_AssignedTouchToRemoveMap = new System.Collections.Generic.Dictionary<InputControl,
			System.Collections.Generic.List<sAssignedTouch>>();

		mto_InputControlsToRemove = new System.Collections.Generic.List<InputControl>();

		mo_Buttons = new Buttons();

		mo_TouchTargets = new TouchTargets();

		// Allocate the memory for the xyz axis 
		mv2_Axis = new Vector2[3];

		mb_AxisValid = new bool[3];

		if (null == mo_DefaultCamera)
		{
			mo_DefaultCamera = Camera.main;
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		mo_Instance = null;
	}

	public static InputController GetInstance()
	{
		return mo_Instance;
	}

	public override void SetAxis(eAxis ae_Axis, Vector2 v2_Value)
	{
		// This is hard coded for this controller

		if (eAxis.ke_None != ae_Axis)
		{
			mv2_Axis[(int)ae_Axis].x	= v2_Value.x;
			mv2_Axis[(int)ae_Axis].y	= v2_Value.y;

			mb_AxisValid[(int)ae_Axis] = true;
		}
	}

	public bool HasAxisValue(eAxis ae_Axis)
	{
		// Callers must pass ke_A to ke_C; ke_None throws here and in GetAxis.
		return(mb_AxisValid[(int)ae_Axis]);
	}

	public Vector2 GetAxis(eAxis ae_Axis)
	{
		return(mv2_Axis[(int)ae_Axis]);
	}

	public void ResetAxis()
	{
		for (int i=0; i < (int)eAxis.ke_Count; i++)
		{
			mv2_Axis[i].x = mv2_Axis[i].y = 0;
			mb_AxisValid[i] = false;
		}
	}

	public int GetClickableLayerMask()
	{
		return((int)mo_ClickableLayers);
	}



	public System.Collections.IEnumerable GetTouchList()
	{
		// Read-only wrapper over the live list: callers see additions and removals but cannot
		// change it.
		return(mto_Touches.AsReadOnly());
	}

	private void AddTouch(TouchInfo ao_Touch)
	{
		mto_Touches.Add(ao_Touch);
	}

	public void SetCurrentMode(InputControl.eControlMode ae_Mode)
	{
		me_CurrentMode = ae_Mode;
	}

	public InputControl.eControlMode CurrentMode
	{
		get
		{
			return(me_CurrentMode);
		}
	}

	// a button is suppoed to mimick an XBox controller Button Down.
	// Only set to true on the first frame that the button is pressed and not rehold.
	public void ButtonDown(Buttons.eButtonID ae_ButtonID)
	{
		mo_Buttons.ButtonDown(ae_ButtonID);
	}

	// Check if button was pressed this frame.
	public bool IsButtonDown(Buttons.eButtonID ae_ButtonID)
	{
		return(mo_Buttons.IsButtonDown(ae_ButtonID));
	}

	// Reset all the buttons so that transient events can occur
	private void ResetButtons()
	{
		mo_Buttons.ResetButtons();
	}

	public void SendTouchTarget(TouchTargets.eTouchTargetID ae_TouchTargetID, Vector3 av3_target)
	{
		mo_TouchTargets.SendTouchTarget(ae_TouchTargetID, av3_target);
	}

	public bool	HasTouchTarget(TouchTargets.eTouchTargetID ae_TouchTargetID)
	{
		return(mo_TouchTargets.HasTouchTarget(ae_TouchTargetID));
	}

	public Vector3 GetTouchTarget(TouchTargets.eTouchTargetID ae_TouchTargetID)
	{
		return(mo_TouchTargets.GetTouchTarget(ae_TouchTargetID));
	}

	private void ResetTouchTargets()
	{
		mo_TouchTargets.Reset();
	}

	protected override void Update()
	{
		foreach (TouchInfo lo_touch in mto_Touches)				// Needs to do this first if we want to "see" the change of states.
		{
			lo_touch.Update();
		}

		// Runs after the touch updates so Exists reflects this frame's state.
		CleanInvalidTouches();


		// Axis, buttons and targets are reset before the mb_Enabled check, so a disabled
		// controller still clears them every frame and keeps updating and culling its existing
		// touches.
		ResetAxis();
		ResetButtons();

		mo_Buttons.Update();
		mo_TouchTargets.Update();

		if (false == mb_Enabled)
			return;

		//MapFingertouches to TouchControls via Joystick/touchpad regions.
		//Note TouchDevice is overloaded with Mouse input for PC development.

		// Find all the new touches this frame
		mto_NewTouches.Clear();

		// Only touches that began this frame are wrapped, each in a new TouchscreenTouch keyed by
		// fingerId.
		foreach (Touch lo_touch in Input.touches)
		{

			if (TouchPhase.Began == lo_touch.phase)				// The phase of touch input is now 'newly touched down this frame'
			{
				mto_NewTouches.Add(new TouchscreenTouch(lo_touch.fingerId));
			}
		}

		// Don't touches if we are currently loading the scene.
		if (false == GameFlowManager.IsLoading())
		{
			// Analysis the new touches and assign them onto actively touch controls.
			foreach (TouchInfo lo_touch in mto_NewTouches)
			{
				// Reached only when not loading; touches that begin during loading are never added
				// or assigned, even after loading ends.
				sTouchCollision lo_TouchCollision = new sTouchCollision();

				if (CollideTouchPoint(lo_touch.GetPosition(), ref lo_TouchCollision))
				{
					AssignTouch(lo_touch, lo_TouchCollision.o_CollidedControl, lo_TouchCollision.o_Camera);

					// A control with mb_TakeTouch keeps the touch to itself; otherwise the
					// controller also gets it with the default camera, so every new touch is
					// assigned at least once.
					if (false == lo_TouchCollision.o_CollidedControl.mb_TakeTouch)		// Allow this touch to also assign to the overall controller.
					{
						AssignTouch(lo_touch, this, mo_DefaultCamera);
					}
				}
				// It also needs to be assigned to the overall InputController so that scripting objects can
				// detect that the touch has taken place once, and do interesting stuff, not any individual
				// objects that are mapped onto, the input controller is to provide a global view of what is going on.

				// Mark the AssignTouch as to the part controller.
				else
				{
					AssignTouch(lo_touch, this, mo_DefaultCamera);
				}

				// Added after assignment; CleanInvalidTouches drops it and its assignments once
				// Exists returns false.
				AddTouch(lo_touch);

			}
		}
		base.Update();
	}

	// Do a possible collision with this InputControl with its current camera.  Return sucess if there is any collision.
	public bool CollideTouchPoint(Vector2 av2_TouchPosition, ref sTouchCollision ao_TouchCollision)
	{
		// Cameras are tried last first, and only the first camera whose ray hits anything decides:
		// a hit on an object without an enabled InputControl returns false without trying the
		// other cameras. The mask is limited to what that camera renders, within 200 units.
		for(int i = Camera.allCameras.Length - 1; i >= 0; i--)
		{
			Camera	lo_Camera = Camera.allCameras[i];
			Ray lo_Ray = lo_Camera.ScreenPointToRay(av2_TouchPosition);

			RaycastHit lo_RaycastHit = new RaycastHit();

			if (Physics.Raycast(lo_Ray, out lo_RaycastHit, mf_CollisionRayLength, GetClickableLayerMask() & lo_Camera.cullingMask))
			{
				InputControl lo_InputControl = lo_RaycastHit.collider.gameObject.GetComponent<InputControl>();
				if ((null != lo_InputControl) && lo_InputControl.enabled)
				{
					ao_TouchCollision.o_CollidedControl = lo_InputControl;
					ao_TouchCollision.o_Camera = lo_Camera;
					ao_TouchCollision.o_HitInfo = lo_RaycastHit;
					return true;
				}
				else
					return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Same test through one given camera.
	/// </summary>
	public bool CollideTouchPoint(Vector2 av2_TouchPosition, Camera ao_Camera, ref sTouchCollision ao_TouchCollision)
	{
		Ray lo_Ray = ao_Camera.ScreenPointToRay(av2_TouchPosition);
		RaycastHit lo_RaycastHit = new RaycastHit();

		if (Physics.Raycast(lo_Ray, out lo_RaycastHit, mf_CollisionRayLength, GetClickableLayerMask() & ao_Camera.cullingMask))
		{
			InputControl lo_InputControl = lo_RaycastHit.collider.gameObject.GetComponent<InputControl>();
			if ((null != lo_InputControl) && lo_InputControl.enabled)
			{
				ao_TouchCollision.o_HitInfo = lo_RaycastHit;
				ao_TouchCollision.o_CollidedControl = lo_InputControl;
				ao_TouchCollision.o_Camera = ao_Camera;

				return true;
			}
			else
				return false;
		}

		return false;
	}

	// given a screen touch \point return a world space collision point in av3_world_collision_point
	public static bool CollideTouchPoint(Vector2 av2_TouchPosition, int i_LayerMask, ref Vector3 av3_CollisionPoint)
	{
		Vector3 av3_CollisionPosition = new Vector3();

		// Golden rule:  Early dismissal!
		for(int i = Camera.allCameras.Length - 1; i >= 0; i--)
		{
			Camera camera = Camera.allCameras[i];
			// The first camera with any hit wins; on a miss av3_CollisionPoint is left unchanged.
			if (CollideTouchPoint(camera, av2_TouchPosition, i_LayerMask, ref av3_CollisionPosition))
			{
				av3_CollisionPoint = av3_CollisionPosition;
				return true;
			}
		}

		return false;
	}

	// given a camera and screen touch \point return a world space collision point in av3_world_collision_point
	public static bool CollideTouchPoint(Camera	ao_Camera, Vector2 av2_TouchPosition, int i_LayerMask, ref Vector3 av3_CollisionPosition)
	{
		Ray ray = ao_Camera.ScreenPointToRay(av2_TouchPosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, mf_CollisionRayLength, i_LayerMask))
		{
			av3_CollisionPosition = hit.point;
			return true;
		}

		return false;
	}

	// Returns the collision point with a given camera and layer mask.
	public static bool CollideTouchPoint(Camera ao_Camera, Vector2 av2_TouchPosition, int i_LayerMask, ref RaycastHit	ao_HitInfo)
	{
		Ray ray = ao_Camera.ScreenPointToRay(av2_TouchPosition);
		// ao_HitInfo is an out parameter, so a miss overwrites it with a default value.
		if (Physics.Raycast(ray, out ao_HitInfo, mf_CollisionRayLength, i_LayerMask))
		{
			return true;
		}

		return false;
	}

	// Returns the collision point assuming that an object is currently being split and still be able to receive input at the same
	// depth of the detection mechanish.   This basically deprojects the touch position regardless of the of depth buffer detection.
	// will always return true, but the a NaN may be returned if the touch does not give a positive z-axis as the ray is traced from
	// the camera of the world...
	//
	public static bool CollideTouchPointRelativeToObject(Camera ao_Camera, Vector2 av2_TouchPosition, Vector3 av3_ObjectPosition, ref Vector3 av3_CollisionPoint)
	{
		// The depth is the straight-line distance to the object, while ScreenToWorldPoint reads z
		// as depth along the view axis. Example: an object at (3, 0, 4) from a camera facing +z
		// gives depth 5, a plane one unit beyond it.
		Vector3	lo_PositionRelativeToObject = new Vector3(av2_TouchPosition.x, av2_TouchPosition.y, (av3_ObjectPosition - ao_Camera.transform.position).magnitude);

		av3_CollisionPoint = ao_Camera.ScreenToWorldPoint(lo_PositionRelativeToObject);

		return(true);
	}

	// Fires a ray from the camera perspective and returns a world collision with the angiled plane defined by the distance of the camera.
	// This is useful, for when an object is split and is being touched and still want to remain perpendicular with the camrea.
	public static bool CollideTouchPointWithCamera(Camera ao_Camera, float af_DistanceFromCamera,
											Vector2 av2_TouchPosition, ref Vector3 av3_collisionPoint)
	{
		// Point on the plane af_DistanceFromCamera units in front of the camera along its view
		// axis.
		Vector3 lo_PositionRelativeToPlane = new Vector3(av2_TouchPosition.x, av2_TouchPosition.y, af_DistanceFromCamera);

		av3_collisionPoint = ao_Camera.ScreenToWorldPoint(lo_PositionRelativeToPlane);

		return(true);
	}

	// This method requires some explanation, because it is compilcation, but this allows dectection
	// for touch overlaping each other... However each touch does an invividual collision lookup,
	// but, if two touches overlay on the same input object, you can dectect this to look for a drag
	// event that is in progress.
	//
	public void AssignTouch(TouchInfo ao_touchInfo, InputControl ao_Control, Camera ao_camera)
	{
		// Entries are not deduplicated: assigning the same touch twice to one control stores it
		// twice. A control's list is created on first use and kept, possibly empty, until the
		// control is destroyed.
		sAssignedTouch	lo_AssignedTouch = new sAssignedTouch(ao_touchInfo, ao_camera);

		// Get the value list from the collision mesh, or allocate memory for it if it does not
		// exist already.

		System.Collections.Generic.List<sAssignedTouch> lo_TouchList;
		if (false == mto_AssignedTouchMap.TryGetValue(ao_Control, out lo_TouchList))			// TryGetValue safe way to check for value.
		{
			// Memory allocation only happens when a control has a touch assigned to it for the first time.
			System.Collections.Generic.List<sAssignedTouch> lo_NewTouchList = new System.Collections.Generic.List<sAssignedTouch>(ki_AssignmentTouchListInitialSize);

			mto_AssignedTouchMap.Add(ao_Control, lo_NewTouchList);								// This is a small memory alloc, not sure if this should be optimized, or templated.

			// Set the List we will be adding too at the end.
			lo_TouchList = mto_AssignedTouchMap[ao_Control];
		}

		// Add the TouchInfo collision to the list for the input control that has been added.
		// Note this will be of a sizeable overhead in memory if you have lots of touches for
		// a particular object.

		lo_TouchList.Add(lo_AssignedTouch);

	}

	public System.Collections.Generic.List<sAssignedTouch> GetAssignedTouches(InputControl ao_InputControl)
	{
		System.Collections.Generic.List<sAssignedTouch> lo_TouchList;
		if (mto_AssignedTouchMap.TryGetValue(ao_InputControl, out lo_TouchList))			// TryGetValue safe way to check for value.
		{
			return(lo_TouchList);
		}

		// Null, not an empty list, for a control that has never had a touch.
		return(null);
	}

	//Clear updated gameobjects in map
	private void CleanInvalidTouches()
	{
		// Cull the map of invalid input controls

		mto_InputControlsToRemove.Clear();			//Reset

		// Destroyed controls compare equal to null through UnityEngine.Object's operator, yet
		// their references still find the dictionary entry. Keys are gathered first because
		// removing from a Dictionary during foreach throws.
		foreach (var lo_AKVP in mto_AssignedTouchMap)
		{
			if (null == lo_AKVP.Key)
			{
				mto_InputControlsToRemove.Add(lo_AKVP.Key);
			}
		}

		foreach (var lo_InputControl in mto_InputControlsToRemove)
		{
			mto_AssignedTouchMap.Remove(lo_InputControl);
			// Also dropped from the remove map, since the loop below indexes mto_AssignedTouchMap
			// with every remove-map key and would throw on a missing one.
			mto_AssignedTouchToRemoveMap.Remove(lo_InputControl);
		}


		// Cull the map of invalid touch values

		mto_TouchesToRemove.Clear();

		// Gathered first so mto_Touches is not modified while it is enumerated.
		foreach (TouchInfo lo_Touch in mto_Touches)				// Find all dangling touches.
		{
			if (false == lo_Touch.Exists())		// Completly remove this touch...
			{
				mto_TouchesToRemove.Add(lo_Touch);
			}
		}

		foreach (var lo_AKVP in mto_AssignedTouchToRemoveMap)
		{
			// Lists are cleared, not removed, so their memory is reused each frame.
			lo_AKVP.Value.Clear();							// Clear all the contents so we are starting at a fresh for the iteration below.
		}

		foreach (TouchInfo lo_Touch in mto_TouchesToRemove)		// find out what inputcontrol owns this touch, and intersecting it with the list to remove.
		{
			foreach (var lo_AKVP in mto_AssignedTouchMap)
			{
				foreach (sAssignedTouch lo_AssignedTouch in lo_AKVP.Value)
				{
					if (lo_AssignedTouch.GetTouchInfo() == lo_Touch)
					{
						System.Collections.Generic.List<sAssignedTouch>	lo_TouchesToRemoveVector;

						if (false == mto_AssignedTouchToRemoveMap.TryGetValue(lo_AKVP.Key, out lo_TouchesToRemoveVector))
						{
							lo_TouchesToRemoveVector = new System.Collections.Generic.List<sAssignedTouch>(ki_AssignmentTouchListInitialSize);

							mto_AssignedTouchToRemoveMap.Add(lo_AKVP.Key, lo_TouchesToRemoveVector);	// Add another value to this list
						}

						lo_TouchesToRemoveVector.Add(lo_AssignedTouch);
					}
				}
				// Runs once per control entry; later passes find nothing left, and Remove just
				// returns false.
				mto_Touches.Remove(lo_Touch);												// Remove the TouchInfo Object itself

				foreach (var lo_AKVPToRemove in mto_AssignedTouchToRemoveMap)				// Clean those touches from the system
				{
					foreach (sAssignedTouch lo_AssignedTouchToRemove in lo_AKVPToRemove.Value)
					{
						// sAssignedTouch is a struct, so Remove matches on the same TouchInfo and
						// Camera; a touch assigned twice is listed twice above, so both copies go.
						mto_AssignedTouchMap[lo_AKVPToRemove.Key].Remove(lo_AssignedTouchToRemove);
					}
				}
			}
		}
	}


	private void DebugPrintTouchInfo()
	{
		foreach (Touch lo_touch in Input.touches)
		{
			string l_text = lo_touch.fingerId.ToString() + " " + lo_touch.position.ToString();

			Debug.Log(string.Format("{0}\n", l_text));
		}
	}

	/// <summary>
	/// Pairs a touch with the camera it was assigned through; the controller's own entries use
	/// mo_DefaultCamera.
	/// </summary>
	public struct sAssignedTouch
	{
		private TouchInfo	mo_TouchInfo;
		private Camera		mo_Camera;

		public sAssignedTouch(TouchInfo o_TouchInfo, Camera o_Camera)
		{
			mo_TouchInfo = o_TouchInfo;
			mo_Camera = o_Camera;
		}

		public TouchInfo GetTouchInfo()
		{
			return(mo_TouchInfo);
		}

		public Camera GetCamera()
		{
			return(mo_Camera);
		}
	};

	public struct sTouchCollision		// Holds collision information single touch position and the interesection with it.
	{
		public InputControl	o_CollidedControl;
		public RaycastHit	o_HitInfo;
		public Camera		o_Camera;
	}

	/// <summary>
	/// Touches and their assignments are left in place.
	/// </summary>
	public void Reset()
	{
		ResetButtons();
		ResetAxis();
		ResetTouchTargets();
	}

	/// <summary>
	/// Only new-touch assignment stops; see the order in Update.
	/// </summary>
	public void Disable()
	{
		mb_Enabled = false;
	}

	public void Enable()
	{
		mb_Enabled = true;
	}
}
