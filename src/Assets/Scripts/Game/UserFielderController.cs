/*
 * Drives a fielder from one device's input. The stick sets move speed and a camera-relative
 * direction. Holding the throw button throws toward the base picked by the stick quadrant, or
 * toward first base if no direction is given. A throw becomes a fast throw when a button press and
 * a flick toward the target's quadrant both fall within the fast-throw window. A fielder holding
 * the ball with no cover assignment also takes cover of any base whose enter radius he steps into.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game {
	public class UserFielderController : BaseFielderController {
		#region Private Variables
		/// <summary>
		/// Multiplies stick magnitude before clamping. For example, a deflection of 0.5 gives 0.5 *
		/// 2 = 1, full speed, so any deflection of 0.5 or more moves at MaxMovingSpeed.
		/// </summary>
		private const float kVirtualJoystickSensibility = 2.0f;
		private string _throwInputStr;
		private bool _thrownGetButton;
		private float _lastThrowPressTime;
		private Camera _fieldingCamera;
		private StickFlick _stickFlick;
		private int _deviceNumber;
		#endregion

		public UserFielderController(Fielder fielder, Camera fieldingCamera, int deviceNumber)
			: base(fielder) {
				_deviceNumber = deviceNumber;
				_fieldingCamera = fieldingCamera;
				_stickFlick = new StickFlick( _deviceNumber );

				// A user-driven fielder is not offered for cover assignments.
				Fielder.AvailableForCover = false;
				_throwInputStr = InputUtils.GetInputName ( InputUtils.eInput.Fielding_Throw, _deviceNumber );

				// With negative infinity, now minus this time is infinite, so no fast throw is
				// possible before the first press.
				_lastThrowPressTime = float.NegativeInfinity;
			}

		/// <summary>
		/// Records the play time at the moment the throw button goes down; FielderController calls
		/// this every frame, whichever controller is active.
		/// </summary>
		public void UpdateFastThrow() {
			_stickFlick.Update ();

			if ( InputManagerAbstractionLayer.Instance.GetButtonDown(_throwInputStr,false) ) {
				_lastThrowPressTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			}
		}

		/// <summary>
		/// Order per frame: base tag and cover, then sample the held button, set movement, run the
		/// action's user step, and finally resolve throws.
		/// </summary>
		public override void Execute(float deltaTime) {
			base.Execute(deltaTime);

			// Get throw button input
			_thrownGetButton = InputManagerAbstractionLayer.Instance.GetButton(_throwInputStr,false);

			UpdateMovement();

			// Update execute
			Fielder.CurrentAction.ExecuteUser(deltaTime);

			UpdateThrow();
		}

		/// <summary>
		/// All bases are checked, so if several enter radii overlap, the last base in enum order
		/// ends up as the cover location.
		/// </summary>
		protected override void UpdateCover() {
			base.UpdateCover();
			// If we are not assigned to cover a base and have ball in hand
			if ( Fielder.LocationTypeToCover == eThrowLocation.ke_None && Fielder.HasBall ) {
				for ( eBaseType bType=eBaseType.ke_FirstBase; bType<eBaseType.ke_Count; ++bType ) {
					if ( Fielder.IsInCoverEnterRadius ( bType ) ) {
						Fielder.CoverLocation ( bType.GetThrowLocation() );
					}
				}
			}
		}

		private void UpdateThrow()
		{
			if (Fielder.HasBall && !ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
			{
				// Throw input is read while the action is interruptable or already a throw, so a
				// throw in progress can still be upgraded.
				if (Fielder.CurrentAction.Interruptable || Fielder.CurrentAction is ThrowBall)
				{
					_stickFlick.Update();

					if (!Fielder.Throw.Throwing)
					{
						if (_thrownGetButton)
						{
							eThrowType throwType = eThrowType.OutAttempt;
							eThrowLocation throwLocation = GetThrowLocationTypeFromInput(throwType);
							Fielder.eThrowDistance throwDistance;

							// a fielder standing at the base has no throw there (its distance is infinite): he runs onto it
							if (Fielder.LocationTypeToCover != throwLocation
								&& !float.IsPositiveInfinity(Fielder.GetThrowDistance(Fielder.GetXZPosition(), throwLocation, out throwDistance)))
							{
								// if flick was made while throwing, make it a fast throw
								if (IsFastThrowPossible(throwLocation))
								{
									throwType = eThrowType.FastOutAttempt;
								}

								Fielder.ThrowAtLocation(throwLocation, throwType, false);
							}
						}
					}
					else if (Fielder.Throw.Type == eThrowType.OutAttempt && IsFastThrowPossible(Fielder.Throw.LocationType))
					{
						Fielder.Throw.Type = eThrowType.FastOutAttempt;
					}
				}
			}
		}
		
		/// <summary>
		/// Both checks use the same window. For example, with a window of W seconds, a press 0.1 s
		/// ago passes when 0.1 &lt;= W, and the stick must also have flicked toward the target's
		/// quadrant within W.
		/// </summary>
		private bool IsFastThrowPossible(eThrowLocation throwLocation)
		{
			return ((ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - _lastThrowPressTime <= Fielder.FielderConstants.UserInputFastThrowFlickTime) &&
				_stickFlick.HasFlicked(Fielder.FielderConstants.UserInputFastThrowFlickTime, GetQuadrantFromLocationType(throwLocation)));
		}

		private eThrowLocation GetThrowLocationTypeFromInput(eThrowType throwType) {
			// Get throw location from directional input
			eThrowLocation location = InputUtils.GetTargetBaseFromQuandrant ( _deviceNumber, false, true );
			// Only out attempts default to first base; other throw types keep ke_None when no
			// direction is given.
			if (throwType == eThrowType.OutAttempt && location == eThrowLocation.ke_None ) {
				// Default Out Attempt direction to first
				location = eThrowLocation.ke_FirstBase;
			}
			return location;
		}

		/// <summary>
		/// Directions match the diamond as seen from home: first right, second up, third left, home
		/// down. Cutoff, pitch-out and any other location map to None.
		/// </summary>
		private InputUtils.eInputQuadrant GetQuadrantFromLocationType(eThrowLocation locationType)
		{
			switch (locationType)
			{
				case eThrowLocation.ke_FirstBase:
					return InputUtils.eInputQuadrant.Right;
				case eThrowLocation.ke_SecondBase:
					return InputUtils.eInputQuadrant.Up;
				case eThrowLocation.ke_ThirdBase:
					return InputUtils.eInputQuadrant.Left;
				case eThrowLocation.ke_HomePlate:
					return InputUtils.eInputQuadrant.Down;
				case eThrowLocation.ke_Cutoff:
				case eThrowLocation.ke_PitchOut:
				default:
					return InputUtils.eInputQuadrant.None;
			}
		}

		private void UpdateMovement() {
			if ( ManagerSingleton<BallGameModel>.Instance.FieldingMode ) {
				// Map direction to speed
				Fielder.MovingSpeed = Mathf.Clamp01 ( Mathf.Min ( 1.0f, InputUtils.GetInputDirection ( _deviceNumber, true, false, false, false, true ).magnitude  * kVirtualJoystickSensibility ) ) * Fielder.MaxMovingSpeed;

				Fielder.MoveDirection = InputUtils.InputDirectionToWorldDirection ( InputUtils.GetInputDirection ( _deviceNumber, true, false, false, false, false ), _fieldingCamera );
			}
			else {
				// Outside fielding mode the fielder is held still.
				Fielder.MovingSpeed = 0;
				Fielder.MoveDirection = Vector3.zero;
			}
		}

		private float CurrentPlayTime
		{
			get
			{
				return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			}
		}
	}
}
