/*
 * Maps logical game inputs to per-controller input names, then reads them through
 * InputManagerAbstractionLayer. The raw analog and D-pad axes are turned into a direction vector,
 * a four-way quadrant, a target base, or a direction on the ground plane. Each of these reads goes
 * through GetInputName. Initialize must therefore run first, because _inputs stays null until
 * then. Device numbers index a table built for controllers 0 to 3.
 */
using GameFramework;
using UnityEngine;
using System.Collections.Generic;


namespace Game
{
	public class InputUtils 
	{
		#region Types

		// This is the globally returned input
		public enum eInput
		{
			UI_Select,
			UI_Back,
			UI_Action1,
			UI_Action2,
			UI_LeftBumper,
			UI_RightBumper,
			UI_Start,
			
			// For Gameplay
			AnalogHorizontal,
			AnalogVertical,

			// Fielding
			Fielding_Throw,
			Fielding_Switch,

			// Batting
			Batting_Swing,
			Batting_Bunt,

			// Running
			Running_Advance,
			Running_Return,

			// Pitching
			Pitching_Pitch,
			Pitching_PickOff,

			// Misc
			DPad_Horizontal,
			DPad_Vertical,
		}
	
		/// <summary>
		/// None means no direction passed the dead zone on either stick or D-pad.
		/// </summary>
		public enum eInputQuadrant
		{
			None,
			Up,
			Down,
			Left,
			Right,
		}
		
		#endregion
		
		#region Constants
		
		/// <summary>
		/// Analog vectors at or below this length are treated as no input. See GetInputDirection.
		/// </summary>
		public static readonly float kJoystickDeadZone 	= 0.3f;

		#endregion
		
		#region Member Variables
		
		/// <summary>
		/// One dictionary per device index 0–3; null until Initialize runs.
		/// </summary>
		static Dictionary<eInput, string>[] _inputs = null; 
		
		#endregion

		#region Static Functions
		
		/// <summary>
		/// Calling this again does nothing once the table exists. Every eInput member gets a name
		/// made of the member name plus "_C" and the device. Example: Batting_Swing on device 2
		/// becomes "Batting_Swing_C2".
		/// </summary>
		public static void Initialize()
		{
			if (null == _inputs)
			{
				_inputs = new Dictionary<eInput, string>[4];
			
				for(int i = 0; i < 4; i++)
				{
					Dictionary<eInput, string> inputs = new Dictionary<eInput, string>();

					inputs[eInput.UI_Select] = "UI_Select_C" + i;
					inputs[eInput.UI_Back] = "UI_Back_C" + i;
					inputs[eInput.UI_Action1] = "UI_Action1_C" + i;
					inputs[eInput.UI_Action2] = "UI_Action2_C" + i;
					inputs[eInput.UI_LeftBumper] = "UI_LeftBumper_C" + i;
					inputs[eInput.UI_RightBumper] = "UI_RightBumper_C" + i;
					inputs[eInput.UI_Start] = "UI_Start_C" + i;

					inputs[eInput.AnalogHorizontal] = "AnalogHorizontal_C" + i;
					inputs[eInput.AnalogVertical] = "AnalogVertical_C" + i;
					inputs[eInput.Fielding_Throw] = "Fielding_Throw_C" + i;
					inputs[eInput.Fielding_Switch] = "Fielding_Switch_C" + i;
					inputs[eInput.Batting_Swing] = "Batting_Swing_C" + i;
					inputs[eInput.Batting_Bunt] = "Batting_Bunt_C" + i;
					inputs[eInput.Running_Advance] = "Running_Advance_C" + i;
					inputs[eInput.Running_Return] = "Running_Return_C" + i;
					inputs[eInput.Pitching_Pitch] = "Pitching_Pitch_C" + i;
					inputs[eInput.Pitching_PickOff] = "Pitching_PickOff_C" + i;

					inputs[eInput.DPad_Horizontal] = "DPad_Horizontal_C" + i;
					inputs[eInput.DPad_Vertical] = "DPad_Vertical_C" + i;


					_inputs[(int)i] = inputs;
				}
			}
		}
		
		/// <summary>
		/// Before Initialize, _inputs is null. A device outside 0–3 falls outside the array. All 19
		/// defined members are filled, so null comes back only for a value not defined in eInput.
		/// </summary>
		public static string GetInputName(eInput input, int device)
		{
			string inputName;
			if (_inputs[device].TryGetValue(input, out inputName) == true)
			{
				return inputName;
			}

			return null;
		}
		
		/// <summary>
		/// The analog vector is not normalized and keeps its length. The D-pad vector is normalized
		/// unless cancelDPadNormalize is set. bypassForDebugMenu reaches only the vertical analog
		/// read.
		/// </summary>
		public static Vector2 GetInputDirection(int device, bool ignoreDpad = false, bool ignoreAnalog = false, bool cancelDPadNormalize = false, bool bypassForDebugMenu = false, bool ignoreDeadzone = false)
		{
			Vector2 vInputDirection = new Vector2( InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(eInput.AnalogHorizontal, device), false),
													InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(eInput.AnalogVertical, device), bypassForDebugMenu));
			
			// Example: (0.2, 0.2) has length about 0.28, below 0.3, so it becomes zero and the
			// D-pad is read instead.
			vInputDirection = (vInputDirection.magnitude > InputUtils.kJoystickDeadZone || ignoreDeadzone) ? vInputDirection : Vector2.zero;
			// The D-pad takes over when analog is ignored, or when analog gave nothing and the
			// D-pad is allowed. With both ignore flags set, ignoreAnalog wins.
			if ( ignoreAnalog || ( vInputDirection == Vector2.zero && !ignoreDpad ) )
			{
				vInputDirection = GetInputDirectionDpad(device, cancelDPadNormalize);
			}
			
			return vInputDirection;
		}
		
		public static Vector2 GetInputDirectionDpad(int device, bool cancelNormalize = false)
		{
			Vector2 vDirection = new Vector2(InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(eInput.DPad_Horizontal, device), false), 
			                                 InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(eInput.DPad_Vertical, device), false));
			// Normalizing makes a diagonal press (1, 1) become about (0.707, 0.707), the same
			// length as a straight press.
			if ( vDirection != Vector2.zero && !cancelNormalize )
			{
				vDirection.Normalize();
			}
			
			return vDirection;
		}
		
		/// <summary>
		/// Always reads with normalized D-pad and the dead zone applied.
		/// </summary>
		public static eInputQuadrant GetInputQuadrant(int device, bool ignoreDpad = false, bool ignoreAnalog = false, bool bypassForDebugMenu = false)
		{
			Vector2 vDirection = GetInputDirection(device, ignoreDpad, ignoreAnalog, false, bypassForDebugMenu, false);
			eInputQuadrant eQuadrant;
			
			if ( vDirection == Vector2.zero )
			{
				eQuadrant = eInputQuadrant.None;
			}
			// need to normalize the inputs so that up is within 315 and 45, right within 45 and 135 and so on
			else if ( (Mathf.Abs(vDirection.x) < Mathf.Abs(vDirection.y)) || (Mathf.Abs(vDirection.x) == vDirection.y && vDirection.x < 0 ) )
			{
				eQuadrant = vDirection.y > 0 ? eInputQuadrant.Up : eInputQuadrant.Down;
			}
			else
			{
				eQuadrant = vDirection.x > 0 ? eInputQuadrant.Right : eInputQuadrant.Left;
			}
			
			return eQuadrant;
		}
		
		// use this if you are just going to convert to a target base
		public static eThrowLocation GetTargetBaseFromQuandrant(int device, bool ignoreDpad = false, bool ignoreAnalog = false)
		{
			// Up maps to second base, down to home, left to third and right to first. No input
			// gives ke_None. The debug-menu bypass is left at false.
			eThrowLocation eLocation;
			InputUtils.eInputQuadrant quad = InputUtils.GetInputQuadrant(device, ignoreDpad, ignoreAnalog);
			
			switch (quad)
			{
				case InputUtils.eInputQuadrant.Up:
					eLocation = eThrowLocation.ke_SecondBase;
					break;
				case InputUtils.eInputQuadrant.Down:
					eLocation = eThrowLocation.ke_HomePlate;
					break;
				case InputUtils.eInputQuadrant.Left:
					eLocation = eThrowLocation.ke_ThirdBase;
					break;
				case InputUtils.eInputQuadrant.Right:
					eLocation = eThrowLocation.ke_FirstBase;
					break;
				default:
					eLocation = eThrowLocation.ke_None;
					break;
			}
			
			return eLocation;
		}

		/// <summary>
		/// The rays go through the viewport centre, top-centre and right-centre. Each is
		/// intersected with the horizontal plane through the origin, which yields the camera's up
		/// and right directions on the ground. The result is normalized, so only the angle of the
		/// input matters. A zero input gives a zero vector.
		/// </summary>
		public static Vector3 InputDirectionToWorldDirection(Vector2 inputDirection, Camera camera)
		{
			Ray centerRay = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
			Ray upRay = camera.ViewportPointToRay(new Vector3(0.5f, 1.0f, 0f));
			Ray rightRay = camera.ViewportPointToRay(new Vector3(1f, 0.5f, 0f));

			Vector3 worldCenterPoint;
			VectorTools.RayPlaneIntersect(centerRay.origin, centerRay.direction, Vector3.zero, Vector3.up, out worldCenterPoint);

			Vector3 worldUpPoint;
			VectorTools.RayPlaneIntersect(upRay.origin, upRay.direction, Vector3.zero, Vector3.up, out worldUpPoint);
	
			Vector3 worldRightPoint;
			VectorTools.RayPlaneIntersect(rightRay.origin, rightRay.direction, Vector3.zero, Vector3.up, out worldRightPoint);

			Vector3 worldRightDir = (worldRightPoint - worldCenterPoint).normalized;
			Vector3 worldUpDir = (worldUpPoint - worldCenterPoint).normalized;

			return (inputDirection.x * worldRightDir + inputDirection.y * worldUpDir).normalized;
		}
		#endregion
		
	}
}
