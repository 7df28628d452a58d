/*
 * Ball state that moves a pitched ball toward the batter frame by frame. In sets up per-pitch
 * state: the batter, the start time, a ball controller for the defending user's device, the wobble
 * direction and, for drop pitches, the delay before the drop begins. It then announces the pitch.
 * Execute advances the ball by pitch velocity plus lateral break and, once a drop starts, adds
 * downward acceleration. It also bounces the ball off the ground, checks the strike zone, runs the
 * hit-by-pitch test once and applies a visual wobble. Out removes the wobble and disposes the
 * controller.
 */
using GameFramework;

using System.Linq;
using UnityEngine;

namespace Game
{
	[RequireComponent(typeof(BaseballStateMachine))]
	public class BaseballStatePitched : State
	{
		/// <summary>
		/// Contact test threshold of 0.1 s before the ball is expected to reach the batter.
		/// </summary>
		private static readonly float kContactCheckDelay = Mathf.Max( 0.100f /* s */, 0.100f /* s */);
		
		private Runner _batter; 
		private float _lastLateralSpeed;
		private float _lastDownwardSpeed;
		private float _ballTimeDropCounter;
		private bool _hitByPitchTested;
		/// <summary>
		/// Play time when the pitch began; the wobble phase is measured from it.
		/// </summary>
		private float _pitchStartTime;
		private Vector3 _wobbleDirection;
		private Vector3 _initialBallVisualsLocalPosition;
		private BallController _ballController;
		private Baseball baseball;

		public override bool In()
		{
			baseball = ManagerSingleton<BallGameModel>.Instance.Baseball;
			_batter = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
			_pitchStartTime = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
			// ball fly speed
			_lastLateralSpeed = 0;
			_lastDownwardSpeed = 0;
			_hitByPitchTested = false;
			_ballTimeDropCounter = 0;
			baseball.BallSpinner.Reset();
			_ballController = ControllerFactory.CreateBallController(baseball, ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device);
			_ballController.InitiatePitching();

			// Reset Wobble effet
			_wobbleDirection = baseball.PitchRight;
			// Taken before any wobble is applied, so each frame's offset is added to this rest
			// pose and Out can restore it.
			_initialBallVisualsLocalPosition = baseball.VisualTransform.localPosition;
			if(baseball.PitchData.DropBall)
			{
				// StartDropTime is later compared with the time elapsed since In, which the drop
				// counter accumulates, and not with absolute play time.
				float delay = ManagerSingleton<PitchCalculator>.Instance.CalculateDropPitchStartTime(baseball.GetPosition(), baseball.PitchVelocity);
				baseball.PitchData.StartDropTime = delay;
			}

			ManagerSingleton<BallGameModel>.Instance.DispatchBallPitched();
			return true;
		}

		public override bool Execute()
		{
			if(GetSM().ExecuteTransitions())
			{
				return true;
			}

			float deltaTime = GetSM().DeltaTime;

			_ballController.Update(deltaTime);

			baseball.BallSpinner.ExecutePitch();

			Vector3 positionDelta;
			// Constant-acceleration step: distance is (v + a*dt/2)*dt, then v grows by a*dt.
			// Example: acceleration 2, dt 0.1 and v 0 give a speed change of 0.2 and a 0.01
			// sideways step this frame.
			float lateralAcceleration = baseball.LateralAcceleration * deltaTime;
			float lateralSpeedDelta = (_lastLateralSpeed + 0.5f * lateralAcceleration) * deltaTime;
			_lastLateralSpeed += lateralAcceleration;

			positionDelta = baseball.PitchVelocity * deltaTime + lateralSpeedDelta * baseball.PitchRight;

			baseball.LateralSpeed = _lastLateralSpeed;
			if(baseball.PitchData.DropBall)
			{
				_ballTimeDropCounter += deltaTime;
				// Once the drop delay has elapsed, forward motion is scaled by the slowdown
				// coefficient. A downward term is then integrated the same way as the lateral one,
				// along the ball transform's up axis.
				if(_ballTimeDropCounter >= baseball.PitchData.StartDropTime)
				{
					float slowDownForwardMotion = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DropPitchForwardSlowdownCoefficient;
					positionDelta = baseball.PitchVelocity * slowDownForwardMotion * deltaTime + lateralSpeedDelta * baseball.PitchRight;
					// apply downward acceleration to simulate drop pitch
					float downwardAcceleration = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DropPitchDownwardAcceleration * deltaTime;
					float downwardSpeedDelta = (_lastDownwardSpeed + 0.5f * downwardAcceleration) * deltaTime;
					_lastDownwardSpeed += downwardAcceleration;
					positionDelta += downwardSpeedDelta * baseball.transform.up;
				}
			}

			Vector3 position = baseball.GetPosition();
			Vector3 finalPos = position + positionDelta;
			// On ground contact the ball is clamped to y = 0, and a bounce effect and a sound
			// scaled by the square of downward speed are played. Downward speed is then reversed
			// and scaled by restitution, so -5 with a coefficient of 0.5 becomes 2.5.
			if(finalPos.y <= 0.0)
			{
				baseball.PlayBounceFX();
				ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceGround.Play(_lastDownwardSpeed * _lastDownwardSpeed * 0.01f);
				_lastDownwardSpeed = -_lastDownwardSpeed * ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DropPitchRestitutionCoeficient;  // account for restitution when the drop pitch hits the ground
				finalPos.y = 0.0f;
			}

			baseball.SetPosition(finalPos);
			// Passes both the previous and the new position, so the check sees this frame's whole
			// movement.
			baseball.CheckStrikeZoneCollision(position, finalPos);
			HandleHitByPitch(positionDelta.normalized, position);
			ApplyWobbleEffet();

			return base.Execute();
		}

		public override void Out()
		{ 
			base.Out();
			ClearWobbleEffect();
			// The null check lets Out run even when no controller exists.
			if(_ballController != null)
			{
				_ballController.Dispose();
			}
			_ballController = null;
		}

		private void HandleHitByPitch(Vector3 ballDirection, Vector3 ballPreviousPosition)
		{
			if(_hitByPitchTested == false)
			{
				Vector3 batterTransform = _batter.GetPosition();
				Vector3 ballTransform = baseball.GetPosition();

				Vector3 batterToBall = (batterTransform - ballTransform);
				Vector2 batterToBallHorizontal = batterToBall.ToVector2XZ();
				Vector3 pitchVelocity = baseball.PitchVelocity;
				bool isBallIncoming = Vector2.Dot(batterToBallHorizontal, pitchVelocity.ToVector2XZ()) > 0;
				// Projects the ball-to-batter vector onto pitch velocity and divides by speed to
				// get the time until the ball reaches the batter. Example: 3 ahead at speed 30
				// gives 0.1 s. The result is negated when the ball is moving away horizontally.
				float collisionCheckTime = Vector3.Project(batterToBall, pitchVelocity).magnitude / pitchVelocity.magnitude;

				if(isBallIncoming == false)
				{
					collisionCheckTime *= -1.0f;
				}

				// We don't want to start the check too early,
				//  The catcher might be waiting too far down being too confident the batter will let it go
				// Also need to make sure that we only cast each test once.
				//   (there is no need to do a check after the threshold as we already did therefore skip this block)
				if(collisionCheckTime <= kContactCheckDelay)
				{
					// A ball that has already passed the batter gives a negative time, which also
					// passes this test.
					RaycastHit hit;

					Ray ballRay = new Ray(ballPreviousPosition, ballDirection);
					// Casts up to 10 units from the previous position along this frame's
					// direction. It tries the HitByPitch layer first; a hit schedules the batter's
					// hit at the predicted contact time. The AvoidPitch layer is tried only on a
					// miss.
					if(Physics.Raycast(ballRay, out hit, /* distance (max) */10, 1 << LayerMask.NameToLayer("HitByPitch")))
					{
						_batter.HitByPitch(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + collisionCheckTime);
					}
					else if(Physics.Raycast(ballRay, out hit, /* distance (max) */10, 1 << LayerMask.NameToLayer("AvoidPitch")))
					{
						Vector2 batterToHit = (hit.point - ballTransform).ToVector2XZ();
						// The sign of the 2D cross product tells which side of the ball-to-batter
						// line the avoid hit lies on. The result is flipped when BattingRighHanded
						// is false, so Front and Behind follow the batter's stance.
						bool lookOnLeft = batterToBallHorizontal.Cross(batterToHit) < 0;
						if(_batter.BattingRighHanded == false)
						{
							lookOnLeft = !lookOnLeft;
						}
						Runner.eAvoidPitchType pitchType = lookOnLeft ? Runner.eAvoidPitchType.Front : Runner.eAvoidPitchType.Behind;
						_batter.AvoidPitch(collisionCheckTime, pitchType);
					}
					_hitByPitchTested = true;
				}
			}
		}

		private void ApplyWobbleEffet()
		{
			float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - _pitchStartTime;

			Vector3 wobbleOffset = ComputeWobbleOffset(time, baseball.PitchData.WobbleAmplitude, baseball.PitchData.WobbleFrequency, _wobbleDirection);

			// The ray comes from the ball root transform, so we apply it relative to the visu (in case there is an offset)
			Transform visu = baseball.VisualTransform;
			// Turns the world offset into the visual's own axes and divides it by the visual's
			// world x scale before adding it to the rest position.
			Vector3 visuLocalWobbleOffset = visu.InverseTransformDirection(wobbleOffset) / visu.lossyScale.x;
			baseball.VisualTransform.localPosition = _initialBallVisualsLocalPosition + visuLocalWobbleOffset;
		}

		private void ClearWobbleEffect()
		{
			baseball.VisualTransform.localPosition = _initialBallVisualsLocalPosition;
		}

		static private Vector3 ComputeWobbleOffset(float time, float wobbleAmplitude, float wobbleFrenquency, Vector3 wobbleDirection)
		{
			// Sine offset along the wobble direction. Example: frequency 2 reaches full amplitude
			// at t = 0.125 s, because sin(2π·2·0.125) = 1.
			return Mathf.Sin(time * wobbleFrenquency * 2.0f * Mathf.PI) * wobbleAmplitude * wobbleDirection;
		}
	}
}
