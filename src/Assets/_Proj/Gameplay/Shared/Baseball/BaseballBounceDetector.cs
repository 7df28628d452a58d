/*
 * Watches the ball's current trajectory tick by tick for ground bounces, fence bounces and fence
 * clearances. It turns these into model dispatches: fell in play, foul, home run and ground-rule
 * double. Execute expects consecutive previous and current play times. It resets its
 * per-trajectory bookkeeping whenever the ball's trajectory object changes, while Reset clears the
 * whole play. The first field contact, a catch, or clearing a fence freezes the fell-in-play
 * result, so later bounces cannot change it.
 */
using UnityEngine;

using GameFramework;

namespace Game
{
	// Detect bounces and fences event for the ball trajectory
	// Also the first contact of the ball with the field and any event that it triggers
	public class BaseballBounceDetector
	{
		public BaseballBounceDetector(BallGameModel model)
		{
			_model = model;
			Reset();
		}
		
		public bool FellInPlay { get; private set; }
		
		public float FellInPlayTime
		{
			// Before any contact, predicts the first bounce time when it comes before the ball
			// leaves the field. It returns infinity when the ball was not hit, when the result is
			// frozen without contact, or when there is no such bounce.
			get
			{
				if(_model.WasBallHit)
				{
					if(FellInPlay)
					{
						return _fellInPlayTime;
					}
					else if(!_fellInPlayFreezed
					        && Baseball.Trajectory.FirstBounceTime < Baseball.Trajectory.OutsideTime)
					{
						return Baseball.Trajectory.FirstBounceTime;
					}
				}
				
				return float.PositiveInfinity;
			}
		}
		
		public void Reset()
		{
			FellInPlay = false;
			_fellInPlayTime = float.PositiveInfinity;
			_fellInPlayFreezed = false;
			_previousTrajectory = null;
			
			ResetTrajectory();
		}
		
		private void ResetTrajectory()
		{
			_nextBounceTime = float.NegativeInfinity;
			_nextFenceEventIndex = 0;
		}
		
		/// <summary>
		/// Requires Baseball.Trajectory to be non-null.
		/// </summary>
		public void Execute(float previousTime, float currentTime)
		{
			if(Baseball.Trajectory != _previousTrajectory)
			{
				ResetTrajectory();
			}
			
			// NegativeInfinity, set by ResetTrajectory, means the next bounce time has not been
			// computed for this trajectory yet.
			if(float.IsNegativeInfinity(_nextBounceTime))
			{
				_nextBounceTime = Baseball.Trajectory.GetNextBounceTime(previousTime);
				
				if(_model.WasBallHit && !FellInPlay)
				{
					_fellInPlayTime = _nextBounceTime;
				}
			}
			
			FenceEvent fenceEvent = Baseball.Trajectory.GetFenceEvent(_nextFenceEventIndex);
			
			// Check for bounces
			if(currentTime >= _nextBounceTime)
			{
				// A bounce at exactly the next fence event's time is the fence bounce, so the
				// fence index moves past that event.
				if(fenceEvent != null
				   && _nextBounceTime == fenceEvent.Time)
				{
					OnFenceBounce();
					_nextFenceEventIndex++;
				}
				else
				{
					OnGroundBounce(currentTime);
				}
				
				_nextBounceTime = Baseball.Trajectory.GetNextBounceTime(currentTime);
			}
			
			// Check for fences
			if(fenceEvent != null
			   && currentTime >= fenceEvent.Time
			   && !fenceEvent.Collide)
			{
				OnOverFence();
				_nextFenceEventIndex++;
			}
			
			// Base lines crossing
			BaseLineCrossingCheck(previousTime, currentTime);
			
			_previousTrajectory = Baseball.Trajectory;
		}
		
		public void OnCatch()
		{
			_fellInPlayFreezed = true;
		}
		
		private void OnGroundBounce(float currentTime)
		{
			if(IsBallInsideField(currentTime))
			{
				if (OnBallTouchedField())
					Baseball.PlayBounceFX();

				ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceGround.Play(Baseball.Trajectory.GetBounceHeight(currentTime));
			}
		}
		
		private void OnFenceBounce()
		{
			OnBallTouchedField();

			ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceFence.Play(Baseball.Velocity.magnitude);
			ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();
		}
		
		private void OnOverFence()
		{
			_fellInPlayFreezed = true;
			
			if(Baseball.IsHit)
			{
				if(Baseball.IsHomeRun)
				{
					_model.DispatchHomeRun();
				}
				else if(Baseball.IsGroundRuleDouble)
				{
					_model.DispatchGroundRuleDouble();
				}
				else if (!_model.IsBallFoul && Baseball.FoulTrigger == eFoulTrigger.TouchGroundFenceOrOutOfPlay)
				{ 
					_model.DispatchFoulBall();
				}
			}
		}
		
		/// <summary>
		/// Returns true only for the first contact after Reset, and false once a catch or fence
		/// clearance has frozen the result. While the hit ball is live, a ground-fence foul trigger
		/// dispatches a foul on every contact. Otherwise only the first contact dispatches fell in
		/// play.
		/// </summary>
		private bool OnBallTouchedField()
		{
			bool ret = !_fellInPlayFreezed;
			
			if(ret)
			{
				if(Baseball.IsHit)
				{
					FellInPlay = true;
					_fellInPlayTime = _nextBounceTime;
				}
				
				_fellInPlayFreezed = true;
			}

			if(Baseball.IsHit && !_model.IsBallDead)
			{
				if(Baseball.FoulTrigger == eFoulTrigger.TouchGroundFenceOrOutOfPlay)
				{
					_model.DispatchFoulBall();
				}
				else if (ret)
				{
					_model.DispatchBallFellInPlay();
				}
			}

			return(ret);
		}
		
		private void BaseLineCrossingCheck(float previousTime, float currentTime)
		{
			// If the ball is dead, we can't trigger anything new
			if(Baseball.IsHit && !_model.IsBallDead)
			{
				// Only the two base-line triggers need a per-tick segment test.
				eBaseLine baseLine = eBaseLine.None;
				
				switch(Baseball.FoulTrigger)
				{
				case eFoulTrigger.CrossFirstBaseLine: baseLine = eBaseLine.FirstBase; break;
				case eFoulTrigger.CrossThirdBaseLine: baseLine = eBaseLine.ThirdBase; break;
				}
				
				if(baseLine != eBaseLine.None)
				{
					Vector2 previousPos = Baseball.Trajectory.GetPosition(previousTime).ToVector2XZ();
					Vector2 currentPos = Baseball.Trajectory.GetPosition(currentTime).ToVector2XZ();
					
					if(FoulDetector.TestBaseLineIntersection(baseLine, previousPos, currentPos, Baseball.FoulDetectionRadius))
					{
						_model.DispatchFoulBall();
					}
				}
			}
		}
		
		/// <summary>
		/// A bounce counts as field contact only before the trajectory's OutsideTime.
		/// </summary>
		private bool IsBallInsideField(float time)
		{
			return time < Baseball.Trajectory.OutsideTime;
		}
		
		private Baseball Baseball { get { return _model.Baseball; } }
		
		private BallGameModel _model;
		private float _fellInPlayTime;
		private bool _fellInPlayFreezed;
		private BaseballTrajectory _previousTrajectory;
		
		private float _nextBounceTime;
		private int _nextFenceEventIndex;
	}
	
	/// <summary>
	/// Set by FoulDetector at hit time. This detector acts on TouchGroundFenceOrOutOfPlay and the
	/// two base-line crossings.
	/// </summary>
	public enum eFoulTrigger
	{
		None,
			FirstStrike,
			TouchGrounTwice,
			TouchBehindGroundFence,
			TouchGroundFenceOrOutOfPlay,
			CrossFirstBaseLine,
			CrossThirdBaseLine
	}
}
