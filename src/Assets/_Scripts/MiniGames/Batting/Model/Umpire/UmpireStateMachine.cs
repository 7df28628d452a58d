/*
 * States for the umpire's state machine. Idle, Avoid and MakeCall each record themselves in
 * Umpire.State on entry and let the machine's transitions run first on every Execute, returning
 * true when one fires. Avoid walks the umpire away from FielderToAvoid, inside a circle around its
 * default position.
 */
using GameFramework;
using GameFramework.Localization;
using UnityEngine;

namespace Game
{
	public class UmpireState : State
	{
		protected Umpire _umpire;

		protected virtual void Awake()
		{
			// The owning state machine must be an UmpireStateMachine; otherwise the cast yields
			// null.
			_umpire = ( GetSM() as UmpireStateMachine ).Umpire;
		}
	}

	public class UmpireStateIdle : UmpireState
	{
		public override bool In()
		{
			bool result = base.In();
            
			_umpire.State = Umpire.eUmpireState.Idle;

			_umpire.FaceDirection_XZ( _umpire.DefaultDirection.ToVector3XZ() );
			// Entering Idle drops any fielder being avoided and stops the running animation.
			_umpire.ClearFielderToAvoid();
			_umpire.SetRunningAnimationSpeed( 0 );

			return result;
		}

		public override bool Execute()
		{
			bool result = base.Execute();

			if ( GetSM().ExecuteTransitions() )
			{
				return true;
			}

			return result;
		}
	}

	public class UmpireStateAvoid : UmpireState
	{
		public override bool In()
		{
			bool result = base.In();

			_umpire.State = Umpire.eUmpireState.Avoid;

			return result;
		}

		public override bool Execute()
		{
			bool result = base.Execute();

			if ( GetSM().ExecuteTransitions() )
			{
				return true;
			}
            
			UmpireConstants umpireConstants = ManagerSingleton<BallGameModel>.Instance.UmpireDispatcher.UmpireConstants;
			Vector2 newTarget = GetEscapeTarget( _umpire.GetXZPosition(), _umpire.FielderToAvoid.GetXZPosition(), _umpire.DefaultPosition, umpireConstants.MovementRadius, umpireConstants.AvoidStopDistance );
			// GetEscapeTarget returns the umpire's own position once the fielder is at least
			// AvoidStopDistance away, which ends avoidance.
			if ( newTarget == _umpire.GetXZPosition() )
			{
				_umpire.ClearFielderToAvoid();
				_umpire.SetRunningAnimationSpeed( 0 );
			}
			else
			{
				// The umpire moves, and animates, at the fielder's maximum speed.
				_umpire.MoveToward( newTarget.ToVector3XZ(), _umpire.FielderToAvoid.MaxMovingSpeed * GetSM().DeltaTime );                
				_umpire.SetRunningAnimationSpeed( _umpire.FielderToAvoid.MaxMovingSpeed );
				_umpire.FaceDirection_XZ( newTarget.ToVector3XZ() - _umpire.GetPosition() );
				DebugTools.DrawDebugMarkerAtPosition( newTarget.ToVector3XZ(), Color.white );
			}

			return result;
		}
        
		/// <summary>
		/// Returns the umpire's position when it is already far enough away; otherwise the point
		/// AvoidStopDistance from the fielder along the fielder-to-umpire line. When that point
		/// lies outside the movement circle, it takes instead the point on the circle at that
		/// distance from the fielder, on the umpire's side, by the law of cosines. Example: center
		/// (0,0), radius 2, fielder (3,0) and distance 2 give cos = (9 + 4 - 4) / 12 = 0.75, about
		/// 41.4 degrees, which is (1.5, 1.32) or (1.5, -1.32).
		/// </summary>
		private static Vector2 GetEscapeTarget( Vector2 umpirePosition, Vector2 fielderPosition, Vector2 movementCircleCenter, float movementCircleRadius, float escapeStopDistance )
		{
			Vector2 escapingVector = umpirePosition - fielderPosition;
			float distanceFielderUmpireSqr = escapingVector.sqrMagnitude;
			float escapeStopDistanceSqr = escapeStopDistance * escapeStopDistance;

			if ( distanceFielderUmpireSqr >= escapeStopDistanceSqr )
			{
				return umpirePosition;
			}

			float movementCircleRadiusSqr = movementCircleRadius * movementCircleRadius;

			// Calculate target directly
			Vector2 directTargetPosition = fielderPosition + escapingVector.normalized * escapeStopDistance;
			bool directTargetPositionIsInValidRange = ( directTargetPosition - movementCircleCenter ).sqrMagnitude > movementCircleRadiusSqr;

			// Calculate target above or below from umpire
			if ( directTargetPositionIsInValidRange )
			{
				Vector2 movementCircleCenterToUmpire = umpirePosition - movementCircleCenter;
				Vector2 movementCircleCenterToFielder = fielderPosition - movementCircleCenter;

				float angleBetweenFielderAndUmpire = Vector2.Angle( movementCircleCenterToFielder, movementCircleCenterToUmpire ) * Mathf.Sign( Vector2Ext.Cross( movementCircleCenterToFielder, movementCircleCenterToUmpire) );

				float distanceFromMovementCircleCenterToFielder = movementCircleCenterToFielder.magnitude;
				// A real angle exists only when the movement circle and the stop-distance circle
				// around the fielder intersect.
				float newAngle = Mathf.Acos( ( movementCircleCenterToFielder.sqrMagnitude + movementCircleRadiusSqr - escapeStopDistanceSqr ) / ( 2 * distanceFromMovementCircleCenterToFielder *
					movementCircleRadius ) ) * Mathf.Rad2Deg;
				newAngle *= Mathf.Sign( angleBetweenFielderAndUmpire );

				return movementCircleCenter + VectorTools.Rotate( movementCircleCenterToFielder, newAngle ).normalized * movementCircleRadius;
			}

			return directTargetPosition;
		}
	}

	public class UmpireStateMakeCall : UmpireState
	{
		public override bool In()
		{
			bool result = base.In();

			_umpire.State = Umpire.eUmpireState.MakeCall;

			// The call is taken and cleared so it plays only once; Out later clears the same
			// animation.
			_currentCall = _umpire.NextCall;
			_umpire.ClearCall();

			_umpire.PlayAnim( _currentCall.GetAnim(), true, 0f, 0f );

			return result;
		}

		public override bool Execute()
		{
			bool result = base.Execute();

			if ( GetSM().ExecuteTransitions() )
			{
				return true;
			}

			return result;
		}

		public override void Out()
		{
			base.Out();

			_umpire.ClearAnim( _currentCall.GetAnim() );
		}

		private eUmpireCall _currentCall;
	}
}
