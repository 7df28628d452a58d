/*
 * Simulates one bat swing or bunt against a pitched baseball on the ground (XZ) plane and, on
 * contact, launches the ball. InitializeSwing sets the starting bat segment. UpdateSwingTime or
 * SetBuntAiming then move it while keeping the previous segment, and UpdateSimulation tests the
 * ball's path for the frame against the area swept between those two segments. On a hit it picks a
 * bat segment at random inside the swept range, asks the chosen hit calculator for quality, type
 * and velocity, puts the ball on the current bat segment and hits it. The bat is either a segment
 * turned around the runner or, for a real-bat swing, read from the bat object's transform.
 */
using UnityEngine;
using GameFramework;
using System;
using GameFramework.Localization;

namespace Game
{
	public class BattingSimulation
	{
		/// <summary>
		/// Nudges an angle whose magnitude AreEqual treats as a quarter circle (tolerance 0.001) by
		/// 0.001 rad away from it, on the side it already lies, and keeps its sign. Example:
		/// -1.5705 has a magnitude just below pi/2 (about 1.5708), so it becomes -(1.5708 - 0.001)
		/// = -1.5698. Other angles come back unchanged.
		/// </summary>
		public static float AvoidCompletelyVerticalAngle( float radianVerticalAngle )
		{
			float quarterCircle = ( float )( 0.5f * Math.PI );
			float validMagnitude = Mathf.Abs( radianVerticalAngle );
			if ( GameFramework.Math.FloatExt.AreEqual( validMagnitude, quarterCircle, 0.001f ) )
			{
				if ( validMagnitude >= quarterCircle )
				{
					validMagnitude = ( quarterCircle + 0.001f );
				}
				else
				{
					validMagnitude = ( quarterCircle - 0.001f );
				}
			}
			return Mathf.Sign( radianVerticalAngle ) * validMagnitude;
		}

		public BattingSimulation( Baseball baseball, Runner runner, BatConstants.SwingType swingType, bool useRealBat, BattingDifficulty dificulty )
		{
			_baseball = baseball;
			_runner = runner;
			_swingType = swingType;
			_difficulty = dificulty;
			// A real bat is only read for full swings; bunts always use the simulated segment
			// around the runner.
			_useRealBat = ( useRealBat && swingType == BatConstants.SwingType.Swing );
			// Full swings use the SwingHitCalculator singleton; every other swing type uses the
			// BuntHitCalculator.
			_hitCalculator = swingType == BatConstants.SwingType.Swing ? ( IHitCalculator )Singleton<SwingHitCalculator>.Instance : Singleton<BuntHitCalculator>.Instance;
		}
    
		/// <summary>
		/// Call before the first UpdateSimulation of a swing. It resets progress and copies the
		/// current bat segment into the previous one, so the first swept area has zero width and
		/// the ball segment starts at the ball's present position.
		/// </summary>
		public void InitializeSwing()
		{
			_lastBallPosition = BaseballPosition;

			_swingAngleProgress = 0;
			_motionTime = 0;
			_swingVector = GetInitialSwingVector();
			GetBatSegment( out _segmentBegin, out _segmentEnd );
			_previousSegmentBegin = _segmentBegin;
			_previousSegmentEnd = _segmentEnd;
		}

        /// <summary>
        /// Tests the ball's movement since the last call against the swept bat area and, on
        /// contact, launches the ball; the return value is whether it was hit. Nothing is tested
        /// when the runner will avoid or be hit by the pitch or the swing has finished, but the
        /// last ball position is still updated.
        /// </summary>
        public bool UpdateSimulation(BatHitInfo debugInfo)
		{
			bool isHit = false;

			bool willAvoid = ( _runner.WillAvoidPitch() || _runner.WillBeHitByPitch() );

			if ( !willAvoid && !MotionCompleted )
			{
				Vector3 runnerPos = RunnerPosition.ToVector3XZ();
                Debug.DrawLine(runnerPos, runnerPos + Vector3.up, Color.blue);

				Vector2 batterBallPositionBegin;
				Vector2 batterBallPositionEnd;
				GetBallSegmentWithGraceFactor( out batterBallPositionBegin, out batterBallPositionEnd );

				BallBatContact ballBatContact;
                isHit = ManagerSingleton<HitQualityCalculator>.Instance.IsBallHit(batterBallPositionBegin, batterBallPositionEnd, _segmentBegin, _segmentEnd, _previousSegmentBegin, _previousSegmentEnd, RunnerPosition, out ballBatContact);
                // A geometric contact only counts while the baseball reports itself hittable.
                isHit &= _baseball.Hittable;

                if (isHit)
				{
					Vector2 batSegmentBegin;
					Vector2 batSegmentEnd;

                    Vector2 firstSegmentBegin;
                    Vector2 firstSegmentEnd;
                    Vector2 secondSegmentBegin;
                    Vector2 secondSegmentEnd;
                    // GetRange turns the contact case into two bounding bat segments and
                    // GetRandomSegment picks one between them, so contact within a frame lands
                    // somewhere in the swept range rather than always on the current bat.
                    GetRange(ballBatContact, out firstSegmentBegin, out firstSegmentEnd, out secondSegmentBegin, out secondSegmentEnd);
                    GetRandomSegment( firstSegmentBegin, firstSegmentEnd, secondSegmentBegin, secondSegmentEnd, out batSegmentBegin, out batSegmentEnd );

					// Calculate intersection
					Vector2 intersectionPoint;
					float a;
					float b;
					// This is where the ball's path line crosses the chosen bat line; the point
					// feeds the hit quality.
					VectorTools.LinesIntersect( batterBallPositionBegin, batterBallPositionEnd - batterBallPositionBegin, batSegmentBegin, batSegmentEnd - batSegmentBegin, out intersectionPoint, out a, out b );

					Debug.DrawLine( firstSegmentBegin.ToVector3XZ(), firstSegmentEnd.ToVector3XZ(), UnityEngine.Color.yellow, 5 );
					Debug.DrawLine( secondSegmentBegin.ToVector3XZ(), secondSegmentEnd.ToVector3XZ(), UnityEngine.Color.yellow, 5 );

					Debug.DrawLine( batSegmentBegin.ToVector3XZ(), batSegmentEnd.ToVector3XZ(), UnityEngine.Color.green, 5 );

					// Calculate hit vector
					HitQuality quality = _hitCalculator.GetHitQuality( _baseball, _runner, batSegmentEnd - batSegmentBegin, intersectionPoint, batSegmentBegin, batSegmentEnd );
					eHitType hitType = _hitCalculator.GetHitType( _runner.PlayerData.BattingStats, quality );

					debugInfo.HitQuality = quality;
					debugInfo.HitType = hitType;

					Vector3 hitVelocity = _hitCalculator.GetHitVelocity( _baseball, _runner, batSegmentBegin, batSegmentEnd, quality, hitType, _aimedHitDirection, debugInfo );

					// Place baseball
					Vector2 collisionPoint = GetBallTrajectoryStartPosition( _baseball.GetXZPosition(), hitVelocity.ToVector2XZ(), _segmentBegin, _segmentEnd );
					_baseball.SetPosition_XZ( collisionPoint );
					
					// Hit ball
					_baseball.Hit( hitVelocity, hitType );
				}
			}

			// Stored on every call, hit or not, so the next call's ball segment starts here.
			_lastBallPosition = BaseballPosition;

			return isHit;
		}
        
		/// <summary>
		/// Advances the swing by deltaTime. The old bat segment becomes the previous one before the
		/// new one is computed, which is what gives UpdateSimulation a swept area. Real-bat swings
		/// only advance the timer, because their segment is read from the bat.
		/// </summary>
		public void UpdateSwingTime( float deltaTime )
		{
			_previousSegmentBegin = _segmentBegin;
			_previousSegmentEnd = _segmentEnd;
                        
			_motionTime += deltaTime;

			if ( !_useRealBat )
			{
				float deltaAngle = ManagerSingleton<BallGameModel>.Instance.BatConstants.AngularVelocity * deltaTime;
				// Progress grows by the same amount for either hand; only the rotation direction
				// below flips.
				_swingAngleProgress += deltaAngle;

				// Rotate swing vector around origin
				if ( _runner.BattingRighHanded )
				{
					// Right-handed batters rotate the other way, so the vector is turned by
					// +deltaAngle instead of -deltaAngle.
					deltaAngle *= -1;
				}
				_swingVector = VectorTools.Rotate( _swingVector, -deltaAngle );
			}

			GetBatSegment( out _segmentBegin, out _segmentEnd );
		}

		/// <summary>
		/// Sets the bunt aiming based on buntInput.
		/// buntInput is a value in the range [-1, 1], where -1 is aiming fully in the third base direction and
		/// 1 is aiming fully towards the first base direction, and 0 is aiming towards the middle.
		/// </summary>
		public void SetBuntAiming( float buntInput )
		{
			// The angle is absolute: each call rotates the initial swing vector, so repeated calls
			// do not add up. With BuntAngleDelta at 20 and input -0.5, deltaAngle is -10 and
			// Rotate receives 10.
			float deltaAngle1 = buntInput * ManagerSingleton<BallGameModel>.Instance.BatConstants.BuntAngleDelta;
            
			//////////////////////////////////////////////////////////////////////////
			// Copied from UpdateSwingTime
			_previousSegmentBegin = _segmentBegin;
			_previousSegmentEnd = _segmentEnd;

			Vector2 initialSwingVector = GetInitialSwingVector();

			_swingVector = VectorTools.Rotate( initialSwingVector, -deltaAngle1 );

			GetBatSegment( out _segmentBegin, out _segmentEnd );
			//////////////////////////////////////////////////////////////////////////

			_aimedHitDirection = HitDirection.Middle;
			// Inputs inside the dead zone aim Middle; beyond it, negative input aims Left and
			// positive input aims Right. With a threshold of 0.2, input 0.5 aims Right and 0.1
			// stays Middle.
			if ( Mathf.Abs( buntInput ) > ManagerSingleton<BallGameModel>.Instance.BatConstants.ValidAnalogInputThreshold )
			{
				_aimedHitDirection = buntInput < 0 ? HitDirection.Left : HitDirection.Right;
			}
		}

		/// <summary>
		/// Builds the ball's path for this frame from the last and current positions. It is
		/// lengthened backward by a grace distance of pitch speed times the difficulty's grace
		/// factor over two, and forward by the same amount only when IsForwardGraceFactorEnabled.
		/// </summary>
		private void GetBallSegmentWithGraceFactor( out Vector2 begin, out Vector2 end )
		{
			float ballMaxCoveredDistanceInGraceTime = _baseball.PitchVelocity.magnitude * _swingDifficultySettings.GetContactGracePeriodFactor( _difficulty ) / 2;
			Vector2 lastBallPosition = _lastBallPosition;
			Vector2 currentBallPosition = BaseballPosition;
			Vector2 normalizedMovementVector = lastBallPosition - currentBallPosition;
			float positionDelta = normalizedMovementVector.magnitude;

			// factor stretches the backward vector so it reaches the grace distance past the last
			// position. A movement of 0.5 with a grace of 0.25 gives factor 1.5, so begin lies
			// 0.25 behind the last position. A ball that has not moved gives factor 0, so begin is
			// the current position and no grace is added.
			float factor = GameFramework.Math.FloatExt.AreEqual( positionDelta, 0, 0.001f ) ? 0 : ( ballMaxCoveredDistanceInGraceTime + positionDelta ) / positionDelta;
			begin = normalizedMovementVector * factor + currentBallPosition;

			if ( IsForwardGraceFactorEnabled )
			{
				Vector2 inverseMovementVector = currentBallPosition - lastBallPosition;
				// Same factor, mirrored: end lies the grace distance beyond the current position.
				end = inverseMovementVector * factor + lastBallPosition;
			}
			else
			{
				end = BaseballPosition;
			}
		}
		private SwingDifficultySettings _swingDifficultySettings
		{
			get
			{
				return ManagerSingleton<HitQualityCalculator>.Instance.HitConstants.SwingConstants.SwingDifficultySettings;
			}
		}

		/// <summary>
		/// True when the cross product of the right batter box's XZ vector with the current bat
		/// direction is non-negative, which selects one side of that line for the bat.
		/// </summary>
		private bool IsForwardGraceFactorEnabled
		{
			get
			{
				Vector2 batSegmentBegin;
				Vector2 batSegmentEnd;
				GetBatSegment( out batSegmentBegin, out batSegmentEnd );

				Vector2 swingVector = batSegmentEnd - batSegmentBegin;
				Vector2 frontLineToBatter = ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Right.ToVector2XZ();

				return Vector2Ext.Cross( frontLineToBatter, swingVector ) >= 0;
			}
		}

		/// <summary>
		/// Intersects the ball's outgoing velocity line with the bat line. t2 is the parameter
		/// along the bat, and values outside 0..1 are clamped to the nearest end, so t2 = 1.3
		/// returns batEnd.
		/// </summary>
		private Vector2 GetBallTrajectoryStartPosition( Vector2 ballPosition, Vector2 velocity, Vector2 batBegin, Vector2 batEnd )
		{
			float t1, t2;
			Vector2 firstPointInBattingSegment;
			VectorTools.LinesIntersect( ballPosition, velocity, batBegin, ( batEnd - batBegin ), out firstPointInBattingSegment, out t1, out t2 );
			if ( t2 < 0 )
			{
				firstPointInBattingSegment = batBegin;
			}
			else if ( t2 > 1 )
			{
				firstPointInBattingSegment = batEnd;
			}
			return firstPointInBattingSegment;
		}

		/// <summary>
		/// Turns the runner's forward direction by the swing type's start angle. For right-handed
		/// batters the angle is mirrored and offset: a start angle of 30 becomes -120, so Rotate
		/// receives 120 instead of -30.
		/// </summary>
		private Vector2 GetInitialSwingVector()
		{
			//////////////////////////////////////////////////////////////////////////
			// Bat initial vector
			Vector2 swingVector = _runner.transform.forward.ToVector2XZ();
			float angle = ManagerSingleton<BallGameModel>.Instance.BatConstants.GetStartAngle( _swingType );
			if ( _runner.BattingRighHanded )
			{
				angle = -angle - 90;
			}
			return VectorTools.Rotate( swingVector, -angle );
			//////////////////////////////////////////////////////////////////////////
		}

		/// <summary>
		/// Real bat: the segment starts a handle length up the bat from its transform and extends
		/// one bat length along its up axis, projected to XZ. Simulated bat: the segment lies along
		/// the swing vector from arm radius to arm radius plus bat length, offset by the runner's
		/// position.
		/// </summary>
		private void GetBatSegment( out Vector2 batBegin, out Vector2 batEnd )
		{
			if ( _useRealBat )
			{
				float handleLength = ManagerSingleton<BallGameModel>.Instance.BatConstants.BatHandleLength;
				Vector3 batUpVector = _runner.BaseballBat.transform.up;
				batBegin = ( _runner.BaseballBat.transform.position + batUpVector.normalized * handleLength ).ToVector2XZ();
				batEnd = batBegin + ( batUpVector.normalized * ManagerSingleton<BallGameModel>.Instance.BatConstants.BatLength ).ToVector2XZ();
			}
			else
			{
				float batRadiusOffset = ManagerSingleton<BallGameModel>.Instance.BatConstants.GetArmRadius( _swingType );
                                
				Vector2 swingVectorOrigin = _swingVector * batRadiusOffset;
				Vector2 swingVectorEnd = _swingVector * ( batRadiusOffset + ManagerSingleton<BallGameModel>.Instance.BatConstants.BatLength );

				batBegin = swingVectorOrigin + RunnerPosition;
				batEnd = swingVectorEnd + RunnerPosition;
			}
		}

		private void GetRandomSegment(  Vector2 firstSegmentBegin, Vector2 firstSegmentEnd,
										Vector2 secondSegmentBegin, Vector2 secondSegmentEnd,
										out Vector2 randomSegmentBegin, out Vector2 randomSegmentEnd  )
		{
		    // One random factor interpolates both the begins and the ends of the two segments.
		    float factor = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            
			randomSegmentBegin = ( secondSegmentBegin - firstSegmentBegin ) * factor + firstSegmentBegin;
			randomSegmentEnd = ( secondSegmentEnd - firstSegmentEnd ) * factor + firstSegmentEnd;

			Vector2 randomMovementVector = randomSegmentEnd - randomSegmentBegin;
			bool zeroMovement = ( randomMovementVector.sqrMagnitude < (0.001f*0.001f) );
			// When the interpolated segment collapses below 0.001 in length, the first segment is
			// used as it is.
			if ( zeroMovement )
			{
				randomSegmentBegin = firstSegmentBegin;
				randomSegmentEnd = firstSegmentEnd;
			}
			else
			{
				Vector2 firstBatSegmentVector = firstSegmentEnd - firstSegmentBegin;
				float firstBatSegmentLength = firstBatSegmentVector.magnitude;
				Vector2 secondBatSegmentVector = secondSegmentEnd - secondSegmentBegin;
				float secondBatSegmentLength = secondBatSegmentVector.magnitude;
				// Otherwise the segment keeps its interpolated direction, but its length runs from
				// the shorter input to the longer: lengths 1 and 0.6 with factor 0.25 give 0.4 *
				// 0.25 + 0.6 = 0.7.
				float randomBatSegmentLength = Mathf.Abs( secondBatSegmentLength - firstBatSegmentLength ) * factor + Mathf.Min( firstBatSegmentLength, secondBatSegmentLength );
                
				randomMovementVector *= randomBatSegmentLength / randomMovementVector.magnitude;
				randomSegmentEnd = randomSegmentBegin + randomMovementVector;
			}
            
		}

		/// <summary>
		/// Builds a bat segment turned toward point about the pivot where the two segments' lines
		/// cross, keeping the first segment's distance from the pivot and its length. Example:
		/// pivot (0,0), first segment (1,0)-(2,0) and point (0,3) give (0,1)-(0,2). When
		/// LinesIntersect reports no crossing, the first segment is returned.
		/// </summary>
		private void GetSegmentFromPoint( Vector2 firstSegmentBegin, Vector2 firstSegmentEnd,
										 Vector2 secondSegmentBegin, Vector2 secondSegmentEnd,
										 Vector2 point,
										 out Vector2 segmentBegin, out Vector2 segmentEnd )
		{
			Vector2 intersectionPoint;
			float a;
			float b;
			bool ok = VectorTools.LinesIntersect( firstSegmentBegin, firstSegmentEnd - firstSegmentBegin, secondSegmentBegin, secondSegmentEnd - secondSegmentBegin, out intersectionPoint, out a, out b );

			if ( ok )
			{
				float magnitude = ( firstSegmentBegin - intersectionPoint ).magnitude;
				float maxDistance = ( firstSegmentEnd - firstSegmentBegin ).magnitude;

				segmentBegin = ( point - intersectionPoint ).normalized * magnitude + intersectionPoint;
				segmentEnd = ( point - intersectionPoint ).normalized * ( magnitude + maxDistance ) + intersectionPoint;
			}
			else
			{
				segmentBegin = firstSegmentBegin;
				segmentEnd = firstSegmentEnd;
			}
		}

		/// <summary>
		/// Maps the contact case to two bounding bat segments: the current and previous bat, or a
		/// bat turned toward the current or last ball position in place of either one, depending on
		/// which one the ball overlapped. Unknown cases yield four zero vectors.
		/// </summary>
		private void GetRange( BallBatContact ballBatContact, 
			out Vector2 firstSegmentBegin, out Vector2 firstSegmentEnd, out Vector2 secondSegmentBegin, out Vector2 secondSegmentEnd )
		{
			switch ( ballBatContact )
			{
				case BallBatContact.InBetween:
				{
						GetSegmentFromPoint( _segmentBegin, _segmentEnd, _previousSegmentBegin, _previousSegmentEnd, BaseballPosition, out firstSegmentBegin, out firstSegmentEnd );
						GetSegmentFromPoint( _segmentBegin, _segmentEnd, _previousSegmentBegin, _previousSegmentEnd, _lastBallPosition, out secondSegmentBegin, out secondSegmentEnd );
						break;
					}
				case BallBatContact.OverlapsCurrentAndLast:
				{
						firstSegmentBegin = _segmentBegin;
						firstSegmentEnd = _segmentEnd;
						secondSegmentBegin = _previousSegmentBegin;
						secondSegmentEnd = _previousSegmentEnd;
						break;
					}
				case BallBatContact.OverlapsCurrent:
				{
						firstSegmentBegin = _segmentBegin;
						firstSegmentEnd = _segmentEnd;
						GetSegmentFromPoint( _segmentBegin, _segmentEnd, _previousSegmentBegin, _previousSegmentEnd, BaseballPosition, out secondSegmentBegin, out secondSegmentEnd );
						break;
					}
				case BallBatContact.OverlapsLast:
				{
						GetSegmentFromPoint( _segmentBegin, _segmentEnd, _previousSegmentBegin, _previousSegmentEnd, _lastBallPosition, out firstSegmentBegin, out firstSegmentEnd );
						secondSegmentBegin = _previousSegmentBegin;
						secondSegmentEnd = _previousSegmentEnd;
						break;
					}
				default:
				{
						firstSegmentBegin = Vector2.zero;
						firstSegmentEnd = Vector2.zero;
						secondSegmentBegin = Vector2.zero;
						secondSegmentEnd = Vector2.zero;
					break;
					}
			}
               
			return;
		}

		/// <summary>
		/// Real-bat swings end once motion time exceeds RealBatDuration, and simulated ones once
		/// angle progress exceeds MaxDeltaAngleSwing. Both comparisons are strict.
		/// </summary>
		private bool MotionCompleted
		{
			get
			{
				bool completed = false;
				if ( _useRealBat )
				{
					completed = _motionTime > ManagerSingleton<BallGameModel>.Instance.BatConstants.RealBatDuration;
				}
				else
				{
					completed = _swingAngleProgress > ManagerSingleton<BallGameModel>.Instance.BatConstants.MaxDeltaAngleSwing;
				}
				return completed;
			}
		}

		private Vector2 BaseballPosition
		{
			get
			{
				return _baseball.GetXZPosition();
			}
		}
		private Vector2 RunnerPosition
		{
			get
			{
				return _runner.GetXZPosition();
			}
		}
        
		private Baseball _baseball;
		private Runner _runner;

		private BatConstants.SwingType _swingType;
				
        private IHitCalculator _hitCalculator;

		private float _swingAngleProgress;
		private float _motionTime;
		private Vector2 _swingVector;
		private Vector2 _segmentBegin;
		private Vector2 _segmentEnd;
		/// <summary>
		/// Ball XZ position at the previous UpdateSimulation or InitializeSwing.
		/// </summary>
		private Vector2 _lastBallPosition;
		/// <summary>
		/// Bat segment before the latest update; together with the current segment it bounds the
		/// area swept this frame.
		/// </summary>
		private Vector2 _previousSegmentBegin;
		private Vector2 _previousSegmentEnd;

		private bool _useRealBat;

		private BattingDifficulty _difficulty;

		/// <summary>
		/// Only SetBuntAiming changes it; otherwise GetHitVelocity receives Middle.
		/// </summary>
		private HitDirection _aimedHitDirection = HitDirection.Middle;
	}
}
