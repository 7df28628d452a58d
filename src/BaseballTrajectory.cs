/*
 * Precomputes the full path of a struck or thrown ball as an ordered list of timed segments, plus
 * the time windows in which it can be caught. The constructor scales speed and gravity and casts
 * for the first fence. ComputeBounce then chains ballistic arcs, reflecting off fences or the
 * ground with restitution, adds rolling segments unless the ball was stopped, and closes with a
 * resting point that lasts forever. A shared TrajectoryCalculationContext carries the running
 * start position, velocity and time between these steps. ComputeCatchZones scans the finished
 * segments, and queries look up the segment that covers a given time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class BaseballTrajectory
    {
        /// <summary>
        /// Range of the fence raycast. A fence farther than this along the ball's heading is
        /// treated as absent, and its time as infinite.
        /// </summary>
        private const float kMaxFenceDistanceCheck = 300.0f;
        /// <summary>
        /// Serves as the length of the confirming ray in FenceHitTest, and also as a time margin
        /// before the fence when the ball is kept inside the field.
        /// </summary>
        private const float kFenceHitprecision = 0.1f;
        /// <summary>
        /// Size of _catchZonesPerType. Catch zone loops walk enum values from Dive while their
        /// integer value stays below this.
        /// </summary>
        private const int kCatchZoneTypeCount = 3;

        /// <summary>
        /// Labels a height-band crossing by the bound it crosses (min or max catch height) and
        /// whether the ball is moving up or down there.
        /// </summary>
        private enum eCatchZoneIntersectionType
        {
            MinUp,
            MinDown,
            MaxUp,
            MaxDown
        }

        private float _startTime = 0.0f;
        /// <summary>
        /// Speeds at or below 0.01 count as stopped, and no arc or roll is created from them.
        /// </summary>
        private float kSpeedEpsilon = 0.01f;
        private Vector2 _startHorizontalVelocity;
        private bool _constrainedToField = false;
        /// <summary>
        /// Infinity means arcs after the first are not height-limited.
        /// </summary>
        private float _maxBounceHeight = float.PositiveInfinity;
        
        /// <summary>
        /// Each segment's StartTime equals the previous segment's EndTime, so the list covers time
        /// without gaps from StartTime onward.
        /// </summary>
        private List<BaseballSubTrajectory> _subTrajectories = new List<BaseballSubTrajectory>();

        public BaseballTrajectory( Vector3 startPosition, Vector3 startVelocity, float startTime, float gravity, BallConstants ballConstants, bool useSlowdownFactor, bool slowDownBeforeFence, float maxBounceHeight = float.PositiveInfinity, bool constrainedToField = false )
        {
            _maxBounceHeight = maxBounceHeight;
            BallConstants = ballConstants;
            _constrainedToField = constrainedToField;
            _startTime = startTime;

            // Scaling velocity by k and gravity by k squared keeps a ballistic arc's landing point
            // but runs it k times as fast. With k of 0.5, the ball lands at the same spot and
            // takes twice as long.
            float speedFactor = useSlowdownFactor ? ballConstants.HitSpeedFactor : 1.0f;
            float slowDownFactorSquared = speedFactor * speedFactor;

            // When slowDownBeforeFence is false, horizontal restitution is 1 and a minimum roll
            // speed is kept. The ball then loses no horizontal speed on bounces and rolls at no
            // less than MinRollSpeed. CreateFenceEvent switches to the standard constants once a
            // first fence event exists.
            TrajectoryCalculationContext context = new TrajectoryCalculationContext( startPosition, startVelocity * speedFactor, startTime, gravity * slowDownFactorSquared, slowDownBeforeFence ? BallConstants.HRestitution : 1.0f, BallConstants.VRestitution, BallConstants.RollDeceleration );
            context.MinRollSpeed = slowDownBeforeFence ? 0.0f : ballConstants.MinRollSpeed;

            // used to determine inside or outside
            _startHorizontalVelocity = context.StartHorizontalVelocity;
            // The first fence cast must come before ComputeBounce, which reads the fence data this
            // call leaves in the context. Catch zones come last because they scan the finished
            // segments and use OutsideTime from the fence events.
            CreateFenceEvent( context, false );
            ComputeBounce( context );
            ComputeCatchZones();
        }

        /// <summary>
        /// Null when the first cast found no fence within range.
        /// </summary>
        public FenceEvent FirstFenceEvent
        {
            get
            {
                FenceEvent fenceEvent = null;

                if( _fenceEvents.Count >= 1 )
                {
                    fenceEvent = _fenceEvents[0];
                }

                return( fenceEvent );
            }
        }

        public FenceEvent LastFenceEvent
        {
            get
            {
                FenceEvent FenceEvent = null;

                if( _fenceEvents.Count >= 1 )
                {
                    FenceEvent = _fenceEvents[_fenceEvents.Count - 1];
                }

                return ( FenceEvent );
            }
        }

        /// <summary>
        /// Highest peak over all segments; the result is never below 0.
        /// </summary>
        public float GetMaxHeight()
        {
            float maxHeight = 0.0f;

            foreach( BaseballSubTrajectory subTrajectory in _subTrajectories )
            {
                float subTrajHeight = subTrajectory.GetMaxHeight(); 
                if(  maxHeight < subTrajHeight )
                {
                    maxHeight = subTrajHeight;
                }
            }

            return( maxHeight );
        }

        public float FirstFenceTime
        {
            get { return ( FirstFenceEvent != null ? FirstFenceEvent.Time : float.PositiveInfinity ); }
        }

        /// <summary>
        /// True when the last fence event has a finite time and the ball did not collide with it,
        /// so the path ends beyond that fence. OutsideTime is then that event's time, and otherwise
        /// infinity.
        /// </summary>
        public bool TerminateOutside
        {
            get { return ( ( LastFenceEvent != null && LastFenceEvent.Time != float.PositiveInfinity ) ? ( LastFenceEvent.Collide == false ) : false ); }
        }

        public float OutsideTime
        {
            get { return ( TerminateOutside == true ? LastFenceEvent.Time : float.PositiveInfinity ); }
        }

        public FenceEvent GetFenceEvent( int index )
        {
            FenceEvent fenceEvent = null;

            if( index >= 0 && index < _fenceEvents.Count )
            {
                fenceEvent = _fenceEvents[index];
            }

            return( fenceEvent );
        }
        
        public float StartTime { get { return( _startTime ); } }
        public Vector2 StartHorizontalVelocity { get { return( _startHorizontalVelocity ); } }

        /// <summary>
        /// The first bounce counts as inside when there is no fence, when the ball struck the first
        /// fence, or when it lands no later than it reaches the fence line.
        /// </summary>
        public bool BounceInside
        {
            get
            {
                bool inside = FirstFenceEvent == null || FirstFenceEvent.Collide == true || ( FirstBounceTime <= FirstFenceTime );

                return( inside );
            }
        }

        private BallConstants BallConstants { get; set; }

        /// <summary>
        /// Casts horizontally from the given point, on the Fence layer only, up to
        /// kMaxFenceDistanceCheck.
        /// </summary>
        private bool CastFence( Vector3 startPosition, Vector2 direction, out RaycastHit hit )
        {
            bool hitFence = Physics.Raycast( new Ray( startPosition, direction.ToVector3XZ() ), out hit, kMaxFenceDistanceCheck, 1 << LayerMask.NameToLayer( "Fence" ) );

            return( hitFence );
        }

        /// <summary>
        /// Adds at most BounceCount ballistic arcs, and iterations whose speed is at or below
        /// kSpeedEpsilon add nothing. CreateSubTrajectory returns true when the ball landed past
        /// the fence line without being constrained, which ends the arcs and skips rolling.
        /// </summary>
        private void ComputeBounce( TrajectoryCalculationContext context )
        {
            bool stopRollFences = false;

            for( int i = 0; i < BallConstants.BounceCount && stopRollFences == false; ++i )
            {
                if( context.StartVelocity.sqrMagnitude > kSpeedEpsilon * kSpeedEpsilon )
                {
                    // The first arc keeps its launch velocity; later arcs are capped to
                    // _maxBounceHeight when one is set.
                    if( _maxBounceHeight != float.PositiveInfinity && i > 0 )
                    {
                        context.StartVelocity = BallisticTrajectory.LimitToMaximumHeight( context.StartPosition, context.StartVelocity, context.Gravity, _maxBounceHeight );
                    }
                    BaseballSubTrajectory subTrajectory;
                    stopRollFences = CreateSubTrajectory( context, out subTrajectory, _constrainedToField );
                    _subTrajectories.Add( subTrajectory );
                }
            }

            if( stopRollFences == false )
            {
                CreateRollingTrajectory( context );
            }

            // The resting segment spans from the last end time to infinity, so every time from
            // StartTime onward maps to some segment.
            BaseballSubTrajectory lastTrajectory = new BaseballSubTrajectory( new PointTrajectory(context.StartPosition) );
            lastTrajectory.StartTime = context.StartTime;
            lastTrajectory.EndTime = float.PositiveInfinity;
            _subTrajectories.Add( lastTrajectory );
        }

        /// <summary>
        /// Checks that at the given local time the ball is at a height where fence geometry exists.
        /// A 0.1-long ray starts 0.05 in front of the horizontal hit point, raised to the ball's
        /// height, and points into the fence. No hit means the ball passes above the fence.
        /// </summary>
        private bool FenceHitTest( RaycastHit fenceDetectHit, ITrajectory trajectory, float time )
        {
            Vector3 trajectoryPosition = trajectory.GetPosition( time );
            Vector3 bouncePosition = fenceDetectHit.point;
            bouncePosition.y = trajectoryPosition.y;
            Vector3 normal = -fenceDetectHit.normal;
            Vector3 forward = normal * 0.05f;
            RaycastHit newFenceHit;

            bool hitTest = Physics.Raycast( new Ray( bouncePosition - forward, normal ), out newFenceHit, kFenceHitprecision, 1 << LayerMask.NameToLayer( "Fence" ) );
            
            return( hitTest );
        }

        /// <summary>
        /// Builds one ballistic arc from the context and advances the context to the arc's end. The
        /// arc ends at the fence if it meets the fence before landing. Otherwise it ends at
        /// landing, where vertical velocity is flipped and restitution applied. Returns true only
        /// when the ball lands beyond the fence line and retrainToField is false.
        /// </summary>
        private bool CreateSubTrajectory( TrajectoryCalculationContext context, out BaseballSubTrajectory subTrajectory, bool retrainToField )
        {
            bool stopRollFences = false;
            BallisticTrajectory newBounceBallisticTrajectory = new BallisticTrajectory( context.StartPosition, context.StartVelocity, context.Gravity );
            subTrajectory = new BaseballSubTrajectory( newBounceBallisticTrajectory );

            // Uses constant horizontal speed from the arc start to the fence hit point (rolling is
            // false). When no fence was found this is infinite, and the plain landing branch below
            // is taken.
            context.FenceTime = ComputeFenceTime( context, context.FenceHit, false );

            float solution1;
            float solution2;
            // The code takes solution2 as the local time the arc returns to height 0, and
            // inflection as that time in absolute terms.
            newBounceBallisticTrajectory.Solve( 0, out solution1, out solution2 );
            float inflection = context.StartTime + solution2;
            if( inflection >= context.FenceTime )
            {
                // Local time the fence line is reached, since solution2 minus (inflection minus
                // FenceTime) equals FenceTime minus StartTime. For example, start 2 and local
                // landing 3 (inflection 5) with the fence at 4 gives local 2.
                float fenceReachedTime = solution2  - ( inflection - context.FenceTime);

                if( context.FenceValid == true && FenceHitTest( context.FenceHit, newBounceBallisticTrajectory, fenceReachedTime ) )
                {
                    // hit fence
                    context.FenceEvent.Collide = true;

                    inflection = context.FenceTime;
                    subTrajectory.StartTime = context.StartTime;
                    subTrajectory.EndTime = inflection;

                    // The restart point is moved 0.01 along the hit normal, so the new segment
                    // begins off the fence surface.
                    context.StartPosition = ( newBounceBallisticTrajectory.GetPosition( fenceReachedTime ) + ( context.FenceHit.normal * 0.01f ) );
                    context.StartVelocity = ReflectVelocityOnFence( context, subTrajectory );
                    // The new heading gets its own fence cast. The arc loop is not ended, so
                    // ComputeBounce continues with the reflected velocity.
                    CreateFenceEvent( context, false );
                }
                else
                {
                    // The ball crosses the fence line without a confirmed hit, so by default it
                    // lands at its normal landing point beyond the fence.
                    float bouncePointTime = solution2;
                    Vector3 bouncePosition = newBounceBallisticTrajectory.GetPosition( bouncePointTime );

                    if( retrainToField ) // dont bounce outside the field from here
                    {
                        // In the constrained case, this picks the ground point kFenceHitprecision
                        // time units before the fence is reached and relaunches from the arc start
                        // to land there. For example, start 2 and fence at 4 give local 1.9 and a
                        // new end time of 3.9.
                        bouncePointTime = ( solution2  - ( inflection - context.FenceTime) ) - ( kFenceHitprecision );
                        bouncePosition = newBounceBallisticTrajectory.GetPosition( bouncePointTime );
                        bouncePosition.y = 0.0f;
                        Vector3 computedOuterVelocity = BallisticTrajectory.GetLaunchVelocity( context.StartPosition, bouncePosition, context.StartVelocity.ToVector2XZ(), context.Gravity );
                        BallisticTrajectory newBouncePotentialBallisticTrajectory = new BallisticTrajectory( context.StartPosition, computedOuterVelocity, context.Gravity );
                        subTrajectory = new BaseballSubTrajectory( newBouncePotentialBallisticTrajectory );
                        inflection = context.StartTime + bouncePointTime;
                    }

                    subTrajectory.StartTime = context.StartTime;
                    subTrajectory.EndTime = inflection;

                    context.StartPosition = bouncePosition;
                    // The bounce velocity is taken from the unconstrained arc at bouncePointTime
                    // and reflected about the up axis.
                    context.StartVelocity = ApplyRestitution( context, Vector3.Reflect( newBounceBallisticTrajectory.GetTangentialVelocity( bouncePointTime ), Vector3.up ) );
                    stopRollFences = ( retrainToField == false );
                }
            }
            else
            {
                // The arc lands before the fence line, so it ends at landing and the next arc
                // starts from the landing point.
                subTrajectory.StartTime = context.StartTime;
                subTrajectory.EndTime = inflection;

                context.StartPosition = newBounceBallisticTrajectory.GetPosition( solution2 );
                context.StartVelocity = ApplyRestitution( context, Vector3.Reflect( newBounceBallisticTrajectory.GetTangentialVelocity( solution2 ), Vector3.up ) );
            }
            // The next segment begins exactly at this one's end time.
            context.StartTime = inflection;
            return( stopRollFences );
        }

        /// <summary>
        /// Mirrors the segment's end velocity about the fence normal and scales all components by
        /// FenceRestitution.
        /// </summary>
        private Vector3 ReflectVelocityOnFence( TrajectoryCalculationContext context, BaseballSubTrajectory subTrajectory )
        {
            Vector3 reflectVelocity = Vector3.Reflect( subTrajectory.GetTangentialVelocity( subTrajectory.EndTime ), context.FenceHit.normal ) * BallConstants.FenceRestitution;
            return( reflectVelocity );
        }

        /// <summary>
        /// Reflection about up turns a landing velocity of (4, -6, 0) into (4, 6, 0). HRestitution
        /// 0.8 and VRestitution 0.5 then give (3.2, 3, 0).
        /// </summary>
        private Vector3 ApplyRestitution( TrajectoryCalculationContext context, Vector3 velocity )
        {
            Vector2 horizontalVelocity = velocity.ToVector2XZ() * context.HRestitution;
            float verticalVelocity = velocity.y * context.VRestitution;

            Vector3 newVelocity = new Vector3( horizontalVelocity.x, verticalVelocity, horizontalVelocity.y);

            return( newVelocity );
        }

        /// <summary>
        /// Absolute time the ball reaches the hit point along the ground. It is infinity when there
        /// is no hit collider or the point is never reached. Rolling decelerates by
        /// RollDeceleration, while flight keeps constant horizontal speed. For example, 20 units at
        /// speed 10 from time 1 gives 3.
        /// </summary>
        private float ComputeFenceTime( TrajectoryCalculationContext context, RaycastHit hit, bool rolling )
        {
            float fenceTime = float.PositiveInfinity;

            if( hit.collider != null )
            {
                float deceleration = rolling ? -context.RollDeceleration : 0.0f;
                float distanceToFence = ( hit.point - context.StartPositionGround ).magnitude;
                fenceTime = ComputeTravelTime( distanceToFence, context.StartHorizontalVelocity.magnitude, deceleration );
                if( fenceTime != float.PositiveInfinity )
                {
                    fenceTime += context.StartTime;
                }
            }

            return( fenceTime );
        }

        /// <summary>
        /// Solves 0.5·a·t² + v·t = distance for t and keeps the first out value the quadratic
        /// solver fills. With no acceleration, zero speed reaches only a zero distance, at time 0;
        /// any other distance gives infinity.
        /// </summary>
        private float ComputeTravelTime( float distance, float speed, float acceleration )
        {
            float time  = float.PositiveInfinity;

            if( acceleration != 0.0f )
            {
                float solution1 = 0.0f;
                float solution2 = 0.0f;
                // Speed 10 with deceleration 2 covers at most 25 units, so a fence 30 away has no
                // real root and the time stays infinite.
                QuadraticEquation quadEq = new QuadraticEquation( acceleration * 0.5f, speed, 0.0f );
                uint solutionCount = quadEq.Solve( distance, out solution2, out solution1 );

                if( solutionCount > 0 )
                {
                    time = solution2;
                }
            }
            else
            {
                if( speed > 0.0f )
                {
                    time = distance / speed;
                }
                else if( distance == 0.0f )
                {
                    time = 0.0f;
                }
            }

            return( time );
        }

        /// <summary>
        /// Adds rolling segments from the context's current state. A roll ends at whichever comes
        /// first: reaching MinRollSpeed or reaching the fence. The method recurses after a fence
        /// bounce, or after slowing to a positive MinRollSpeed.
        /// </summary>
        private void CreateRollingTrajectory( TrajectoryCalculationContext context )
        {
            Vector3 startLinearVelocity = context.StartVelocity.WithY( 0.0f );
            float sqrLinearSpeed = startLinearVelocity.sqrMagnitude;

            if( sqrLinearSpeed >= kSpeedEpsilon * kSpeedEpsilon )
            {
                float linearSpeed = Mathf.Sqrt( sqrLinearSpeed );

                // At or near MinRollSpeed the roll is made constant at that speed. The zero
                // deceleration stays in the context for later segments unless CreateFenceEvent
                // restores it.
                if( linearSpeed <= context.MinRollSpeed + 0.001f )
                {
                    linearSpeed = context.MinRollSpeed;
                    context.RollDeceleration = 0.0f;
                }

                startLinearVelocity = startLinearVelocity.normalized * linearSpeed;
                context.StartVelocity = startLinearVelocity;

                // Computed after the speed is set, so the fence time uses the roll's actual
                // starting speed and deceleration.
                context.FenceTime = ComputeFenceTime( context, context.FenceHit, true );

                RollingTrajectory rollingTrajectory = new RollingTrajectory( context.StartPosition, startLinearVelocity, context.RollDeceleration );
                BaseballSubTrajectory roller = new BaseballSubTrajectory( rollingTrajectory );
                _subTrajectories.Add( roller );

                // start/end roll time
                roller.StartTime = context.StartTime;
                bool stopFenceCheck = true;
                // With deceleration, the roll ends when speed drops to MinRollSpeed, unless the
                // fence comes first. Without deceleration it runs to the fence time, which is
                // infinite when there is no fence.
                if( context.RollDeceleration > 0.001f )
                {
                    roller.EndTime = context.StartTime + rollingTrajectory.GetTimeAtSpeed( context.MinRollSpeed );

                    if( roller.EndTime < context.FenceTime )
                    {
                        stopFenceCheck = false;
                    }
                    else
                    {
                        roller.EndTime = context.FenceTime;
                    }
                }
                else
                {
                    roller.EndTime = context.FenceTime;
                }
                
                // start roll over at hit
                context.StartTime = roller.EndTime;
                context.StartPosition = roller.GetPosition( roller.EndTime );

                // The fence stopped the roll, so the collision is marked, the velocity reflected,
                // the fence cast again from the contact point, and rolling continues.
                if( stopFenceCheck && context.FenceEvent != null )
                {
                    context.FenceEvent.Collide = true;

                    context.StartVelocity = ReflectVelocityOnFence( context, roller );
                    CreateFenceEvent( context, true );
                    CreateRollingTrajectory( context );
                }
                else
                {
                    context.StartVelocity = roller.GetTangentialVelocity( roller.EndTime );

                    // A roll that slowed to a positive MinRollSpeed before the fence continues at
                    // that constant speed, through the clamp above.
                    if( context.MinRollSpeed > 0.001f && stopFenceCheck == false )
                    {
                        CreateRollingTrajectory( context );
                    }
                }
            }
        }

        /// <summary>
        /// Casts from the ground position along the horizontal heading. It records a fence event
        /// with its arrival time, or clears the context's event when nothing is hit. When exactly
        /// one event already exists, the context is first switched to standard horizontal
        /// restitution, standard roll deceleration and zero minimum roll speed, so these apply
        /// after the first fence.
        /// </summary>
        private void CreateFenceEvent( TrajectoryCalculationContext context, bool rolling )
        {
            if( _fenceEvents.Count == 1 )
            {
                context.HRestitution = BallConstants.HRestitution;
                context.RollDeceleration = BallConstants.RollDeceleration;
                context.MinRollSpeed = 0.0f;
            }

            RaycastHit hit;
            bool hitFence = CastFence( context.StartPositionGround, context.StartHorizontalVelocity.normalized, out hit );

            if( hitFence )
            {
                float fenceTime = ComputeFenceTime( context, hit, rolling );
                FenceEvent fenceEvent = new FenceEvent( hit, fenceTime );
                _fenceEvents.Add( fenceEvent );
                context.FenceEvent = fenceEvent;
            }
            else
            {
                context.FenceEvent = null;
            }
        }

        /// <summary>
        /// Logs each segment with its index and whether it decelerates.
        /// </summary>
        private void PrintTrajectories()
        {
            int count = 0;
            Debug.Log( "================[Trajectory]==============" );
            foreach( BaseballSubTrajectory subTrajectory in _subTrajectories )
            {
                Debug.Log( "[" + count++ + "]" + subTrajectory + "  IsDecel: " + subTrajectory.trajectory.IsDecelerating );
            }
            Debug.Log( "==========================================" );
        }

        /// <summary>
        /// For each catch type, finds the time spans in which the ball's height lies within that
        /// type's catch heights, widened by 0.001. An arc peaking above the band gives a rising
        /// span from MinUp to MaxUp and a falling span from MaxDown to MinDown. An arc peaking
        /// inside the band gives one span from MinUp to MinDown.
        /// </summary>
        private void ComputeCatchZones()
        {
            Dictionary<eCatchZoneIntersectionType, float> times = new Dictionary<eCatchZoneIntersectionType, float>();

            for( eCatchZoneType catchZoneIndex = eCatchZoneType.Dive; (int)catchZoneIndex < kCatchZoneTypeCount; ++catchZoneIndex )
            {
                List<CatchZone> catchZones = new List<CatchZone>();
                _catchZonesPerType[(int)catchZoneIndex] = catchZones;

                float minHeight = BallConstants.GetMinCatchHeight(catchZoneIndex) - 0.001f;
                float maxHeight = BallConstants.GetMaxCatchHeight(catchZoneIndex) + 0.001f;

                for( int i = 0; i < _subTrajectories.Count; ++i )
                {
                    BaseballSubTrajectory trajectory = _subTrajectories[i];

                    float[] minHeightSolutions = new float[2];
                    uint minHeightSolutionCount = trajectory.Solve( minHeight, out minHeightSolutions[0], out minHeightSolutions[1] );

                    float[] maxHeightSolutions = new float[2];
                    uint maxHeightSolutionCount = trajectory.Solve( maxHeight, out maxHeightSolutions[0], out maxHeightSolutions[1] );

                    // No crossing in this segment means all of it or none of it is in the band,
                    // judged by its starting height.
                    if( minHeightSolutionCount + maxHeightSolutionCount == 0 )
                    {
                        float solutionHeight = trajectory.GetPosition( trajectory.StartTime ).y;
                        if( solutionHeight >= minHeight && solutionHeight <= maxHeight)
                        {
                            CreateInsideCatchZone( catchZoneIndex, trajectory.trajectory, trajectory.StartTime, trajectory.EndTime );
                        }
                    }
                    else
                    {
                        // Clearing per segment keeps an earlier segment's crossings out. A later
                        // crossing of the same kind overwrites an earlier one.
                        times.Clear();

                        for( uint timeIndex = 0; timeIndex < 2; ++timeIndex )
                        {
                            if( timeIndex < minHeightSolutionCount )
                            {
                                float minHeightTime = minHeightSolutions[timeIndex];
                                bool rising = trajectory.GetTangentialVelocity( minHeightTime ).y > 0.0f;
                                if( rising )
                                {
                                    times[eCatchZoneIntersectionType.MinUp] = minHeightTime;
                                }
                                else
                                {
                                    times[eCatchZoneIntersectionType.MinDown] = minHeightTime;
                                }
                            }

                            if( timeIndex < maxHeightSolutionCount )
                            {
                                float maxHeightTime = maxHeightSolutions[timeIndex];
                                bool rising = trajectory.GetTangentialVelocity( maxHeightTime ).y > 0.0f;
                                if( rising )
                                {
                                    times[eCatchZoneIntersectionType.MaxUp] = maxHeightTime;
                                }
                                else
                                {
                                    times[eCatchZoneIntersectionType.MaxDown] = maxHeightTime;
                                }
                            }
                        }

                        float startTime;
                        float endTime;

                        // Rising span: from MinUp to MaxUp, or to MinDown if the ball never
                        // reaches the top of the band, otherwise to the segment end. With MaxUp
                        // but no MinUp, the segment started inside the band.
                        if( times.TryGetValue( eCatchZoneIntersectionType.MinUp, out startTime ) )
                        {
                            if( times.TryGetValue( eCatchZoneIntersectionType.MaxUp, out endTime ) == false )
                            {
                                if( times.TryGetValue( eCatchZoneIntersectionType.MinDown, out endTime ) == false )
                                {
                                    endTime = trajectory.EndTime;
                                }
                            }

                            CreateInsideCatchZone( catchZoneIndex, trajectory.trajectory, startTime, endTime );
                        }
                        else if( times.TryGetValue( eCatchZoneIntersectionType.MaxUp, out endTime ) )
                        {
                            CreateInsideCatchZone( catchZoneIndex, trajectory.trajectory, trajectory.StartTime, endTime );
                        }
 
                        // Falling span: from MaxDown to MinDown or the segment end. A lone MinDown
                        // with no MinUp or MaxDown means the segment started inside the band and
                        // leaves it downward.
                        if( times.TryGetValue( eCatchZoneIntersectionType.MaxDown, out startTime) )
                        {
                            if( times.TryGetValue( eCatchZoneIntersectionType.MinDown, out endTime ) == false )
                            {
                                endTime = trajectory.EndTime;
                            }

                            CreateInsideCatchZone( catchZoneIndex, trajectory.trajectory, startTime, endTime );
                        }
                        else if( times.TryGetValue( eCatchZoneIntersectionType.MinDown, out endTime ) )
                        {
                            if( times.TryGetValue( eCatchZoneIntersectionType.MinUp, out startTime ) == false )
                            {
                                CreateInsideCatchZone( catchZoneIndex, trajectory.trajectory, trajectory.StartTime, endTime );
                            }
                        }
                    }
                }
            }
        }

        private bool IsOutsideAtTime( float time )
        {
            return( time >= OutsideTime );
        }

        /// <summary>
        /// Zones starting at or after OutsideTime are dropped, and others are cut off there. The
        /// zone's endpoints are the ball's ground positions at its start and end times.
        /// </summary>
        private void CreateInsideCatchZone( eCatchZoneType type, ITrajectory trajectory, float startTime, float endTime )
        {
            if( IsOutsideAtTime( startTime ) == false )
            {
                float checkedEndTime = Mathf.Min( endTime, OutsideTime );
                _catchZonesPerType[(int)type].Add( new CatchZone( trajectory, trajectory.HorizontalVelocity, GetPosition( startTime ).ToVector2XZ(), startTime, GetPosition( checkedEndTime ).ToVector2XZ(), checkedEndTime ) );
            }
        }

        private void PrintCatchZones()
        {
        }

        /// <summary>
        /// Clamps a time into the segment's window.
        /// </summary>
        private static float ClampToTrajectory( float firstZoneEndTime, BaseballSubTrajectory timedTrajectory )
        {
            return( Mathf.Clamp( firstZoneEndTime, timedTrajectory.StartTime, timedTrajectory.EndTime ) );
        }

        /// <summary>
        /// Takes the position from the segment covering the time. GetSubTrajectory returns null
        /// when no segment covers it, for example before StartTime.
        /// </summary>
        public Vector3 GetPosition( float time )
        {
            BaseballSubTrajectory subTrajectory = GetSubTrajectory( time );
            return( subTrajectory.GetPosition( Mathf.Min( time, subTrajectory.EndTime ) ) );
        }

        /// <summary>
        /// End of the segment at this time: the next landing, fence contact or roll end, or
        /// infinity once the ball is at rest.
        /// </summary>
        public float GetNextBounceTime( float time )
        {
            BaseballSubTrajectory subTrajectory = GetSubTrajectory( time );
            return( subTrajectory.EndTime );
        }

        public float GetBounceHeight( float time )
        {
            BaseballSubTrajectory subTrajectory = GetSubTrajectory( time );
            return( subTrajectory.GetMaxHeight() );
        }

        public Vector3 GetTangentialVelocity( float time )
        {
            BaseballSubTrajectory subTrajectory = GetSubTrajectory( time );
            return( subTrajectory.GetTangentialVelocity( Mathf.Min( time, subTrajectory.EndTime ) ) );
        }

        /// <summary>
        /// Linear scan with inclusive bounds, so at a shared boundary the earlier segment wins.
        /// </summary>
        public BaseballSubTrajectory GetSubTrajectory( float time )
        {
            if( _subTrajectories.Count > 0 )
            {
                for( int i = 0; i < _subTrajectories.Count; ++i )
                {
                    if( time >= _subTrajectories[i].StartTime && time <= _subTrajectories[i].EndTime )
                    {
                        return ( _subTrajectories[i] );
                    }
                }
            }

            return ( null );
        }

        public List<CatchZone> GetCatchZones( eCatchZoneType catchZoneType )
        {
            return ( _catchZonesPerType[(int)catchZoneType] );
        }

        /// <summary>
        /// End time of the first segment, or infinity only when there are no segments.
        /// </summary>
        public float FirstBounceTime
        {
            get
            {
                float firstBounceTime = float.PositiveInfinity;

                if( _subTrajectories.Count > 0 )
                {
                    firstBounceTime = _subTrajectories[0].EndTime;
                }

                return ( firstBounceTime );
            }
        }

        #region Queries

        /// <summary>
        /// Earliest time after minTime at which the ground path crosses the circle. Segments are
        /// checked in order, and only those ending after minTime.
        /// </summary>
        public bool Solve( Vector2 center, float radius, float minTime, out float solution )
        {
            foreach( BaseballSubTrajectory subTrajectory in _subTrajectories )
            {
                if( subTrajectory.EndTime > minTime )
                {
                    float solution1;
                    float solution2;

                    float notEnoughSolutions = (float)subTrajectory.Solve( center, radius, out solution1, out solution2 );
                    if( notEnoughSolutions > 0.0f && solution1 > minTime )
                    {
                        solution = solution1;
                        return( true );
                    }
                    else if( notEnoughSolutions > 1.0f && solution2 > minTime )
                    {
                        solution = solution2;
                        return( true );
                    }
                }
           }

            solution = 0.0f;

            return( false );
        }

        /// <summary>
        /// Walks segments in order, subtracting each one's straight ground-plane length from the
        /// distance still to cover. For example, 40 with a first segment spanning 30 units asks the
        /// second segment for 10.
        /// </summary>
        public bool Solve( float distance, out float solution )
        {
            float remainingDistance = distance;

            foreach( BaseballSubTrajectory subTrajectory in _subTrajectories )
            {
                if( subTrajectory.Solve( remainingDistance, out solution ) )
                {
                    return(  true );
                }
                remainingDistance -= ( subTrajectory.EndPosition.ToVector2XZ() - subTrajectory.StartPosition.ToVector2XZ() ).magnitude;
            }

            solution = 0.0f;

            return( false );
        }

        #endregion

        #region Visual Helpers

        /// <summary>
        /// Draws every segment, then every catch zone of every type.
        /// </summary>
        public void DebugDraw( uint resolution )
        {
            // trajectory
            for( int i = 0; i < _subTrajectories.Count; ++i )
            {
                _subTrajectories[i].DebugDraw( resolution );
            }

            // catchzones debug
            for( eCatchZoneType catchZoneIndex = eCatchZoneType.Dive; (int)catchZoneIndex < kCatchZoneTypeCount; ++catchZoneIndex )
            {
                for( int i = 0; i < _catchZonesPerType[(int)catchZoneIndex].Count; ++i)
                {
                    _catchZonesPerType[(int)catchZoneIndex][i].DebugDraw( catchZoneIndex );
                }
            }
        }

        #endregion
        #region Queries For animation
        public bool IsBallistic( float time )
        {
            return( GetSubTrajectory( time ).IsBallistic );
        }

        public bool IsRolling( float time )
        {
            return( GetSubTrajectory( time ).IsRolling );
        }

        /// <summary>
        /// True once the ball is in its final resting segment.
        /// </summary>
        public bool HasStopped( float time )
        {
            return( GetSubTrajectory( time ).trajectory is PointTrajectory );
        }

        #endregion

        /// <summary>
        /// One list per catch type, filled by ComputeCatchZones.
        /// </summary>
        private List<CatchZone>[] _catchZonesPerType = new List<CatchZone>[kCatchZoneTypeCount];

        
        #region Fence

        /// <summary>
        /// Fence events in creation order. Index 0 comes from the first cast, and the last event
        /// decides TerminateOutside.
        /// </summary>
        private List<FenceEvent> _fenceEvents = new List<FenceEvent>();

        #endregion
    }
}
