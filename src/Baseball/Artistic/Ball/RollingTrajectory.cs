using System;
using GameFramework;

using UnityEngine;

namespace Game
{
	// For when the ball stops at the velocity of 0.
	// In this case the ball is rolling at constant deceleration 
	// and since the time is taken into consideration it
	// cannot be approximated through a parabola

	// x = x0 + v0 * t - 1/2 * d * t^2
	// v = v0 - d * t
	// a = -d;

	// The equation for position has 2 roots (2 different moments when the ball is at the same position) 

	public class RollingTrajectory : ITrajectory
	{
		private Vector3 _startPosition;
		private float _startSpeed;
		private Vector3 _direction;
		private float _deceleration;

		public RollingTrajectory(Vector3 startPosition, Vector3 startVelocity, float deceleration)
		{
			_startPosition = startPosition;
			_startSpeed = startVelocity.magnitude;
			if (_startSpeed > 0)
			{
				// With zero start speed the direction stays zero, so every position is the start
				// position.
				_direction = startVelocity.normalized;
			}
			Deceleration = deceleration;
			// This is v0/d when decelerating, for example 10/2 = 5 s. It is 0 when the speed
			// starts at zero, and infinite when d <= 0.
			TimeAtVelocityZero = GetTimeAtSpeed(0);
		}

		public Vector2 HorizontalVelocity { get { return (_startSpeed * _direction).ToVector2XZ(); } }

		public float Deceleration
		{
			get { return _deceleration; }
			private set
			{
				_deceleration = value;
			}
		}

		public float TimeAtVelocityZero { get; private set; }

		public Vector3 GetPosition(float time)
		{
			return _startPosition + _direction * GetDistance(time);
		}

		public Vector3 GetTangentialVelocity(float time)
		{
			return _direction * GetSpeed(time);
		}

		/// <summary>
		/// Rolling never changes height, so the start y is the maximum.
		/// </summary>
		public float GetMaxHeight() { return _startPosition.y; }

		public uint Solve(float y, out float solution1, out float solution2)
		{
			solution1 = 0;
			solution2 = 0;
			return 0;
		}

		public bool Solve(float distance, out float solution)
		{
			float timeAtVelocityZero = TimeAtVelocityZero;
			// Distances past the stopping point are never reached. With no deceleration the stop
			// time is infinite, so this check is skipped.
			if ((timeAtVelocityZero < Mathf.Infinity) && (GetDistance(timeAtVelocityZero) < distance))
			{
				// never reaches
				solution = 0;
				return false;
			}

			// x = v0 * t - 1/2 * d * t^2
			QuadraticEquation quadraticEquation = new QuadraticEquation(0.5f * -Deceleration, _startSpeed, -distance);
			float time2;
			uint numRoots = quadraticEquation.Solve(0.0f, out solution, out time2);

			return true;
		}

		public void DebugDraw(uint resolution)
		{
			DebugDraw(0, TimeAtVelocityZero, resolution);
		}

		public void DebugDraw(float startTime, float endTime, uint resolution)
		{
			startTime = Mathf.Max(0, startTime);
			endTime = Mathf.Min(endTime, TimeAtVelocityZero);
			Debug.DrawLine(GetPosition(startTime), GetPosition(endTime), Color.red);
		}

		private float GetSpeed(float time)
		{
			float cTime = (float)Math.Min(time, TimeAtVelocityZero);
			return _startSpeed - Deceleration * cTime;
		}

		public float GetDistance(float time)
		{
			// Clamping to the stop time keeps the ball at rest rather than rolling back. With v0 =
			// 10 and d = 2 the distance tops out at 10*5 - 2*25/2 = 25 m.
			float cTime = (float)Math.Min(time, TimeAtVelocityZero);
			// x = v0 * t - 1/2 * d * t^2
			return _startSpeed * cTime - Deceleration * (cTime * cTime) / 2f;
		}

		public float GetTimeAtSpeed(float speed)
		{
			float timeAtSpeed = Mathf.Infinity;
			if (_startSpeed == speed)
			{
				timeAtSpeed = 0;
			}
			else if (IsDecelerating && (_startSpeed > speed))
			{
				// t = (v0 - v) / d
				timeAtSpeed = (_startSpeed - speed) / Deceleration;
			}

			return timeAtSpeed;
		}

		public bool IsDecelerating { get { return Deceleration > 0; } }
	}
}
