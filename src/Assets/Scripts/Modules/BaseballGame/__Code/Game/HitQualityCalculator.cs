/*
 * Holds the serialized HitConstants that swing calculators read, and tests bat-ball contact on the
 * XZ plane across two frames. It first checks whether the ball's path crosses the current bat
 * segment, then, if the bat turned, whether either ball position lies in the area the bat swept.
 * BallBatContact reports which frame's bat, or the region between them, met the ball, and Debug
 * lines show the ball path and both bats in the Scene view.
 */
using UnityEngine;
using GameFramework;
using GameFramework.Math;

namespace Game
{
	public class HitQualityCalculator : ManagerSingleton<HitQualityCalculator>
	{
		[SerializeField] private HitConstants _hitConstants;
		
		public HitConstants HitConstants
		{
			get
			{
				return _hitConstants;
			}
		}

		public bool IsBallHit(Vector2 ballPosition, Vector2 ballLastPosition, Vector2 batBegin, Vector2 batEnd,
		                      Vector2 previousBatBegin, Vector2 previousBatEnd, Vector2 pivot, out BallBatContact ballBatContact)
		{
			Debug.DrawLine(ballLastPosition.ToVector3XZ(), ballPosition.ToVector3XZ(), Color.green);
			Debug.DrawLine(batBegin.ToVector3XZ(), batEnd.ToVector3XZ(), Color.red);
			Debug.DrawLine(previousBatBegin.ToVector3XZ(), previousBatEnd.ToVector3XZ(), Color.grey);
			bool hit = false;
			ballBatContact = BallBatContact.None;
			Vector2 intersection = Vector2.zero;
			// A ball that did not move has no path segment, so it goes straight to the swept-area
			// test.
			if(!ballLastPosition.Equals(ballPosition) && VectorTools.LineSegmentsIntersect(ballPosition, ballLastPosition, batBegin, batEnd, out intersection))
			{
				// Crossing the previous bat as well marks contact against both frames' bats.
				if(VectorTools.LineSegmentsIntersect(ballPosition, ballLastPosition, previousBatBegin, previousBatEnd, out intersection))
				{
					ballBatContact = BallBatContact.OverlapsCurrentAndLast;
				}
				else
				{
					ballBatContact = BallBatContact.OverlapsCurrent;
				}
				hit = true;
			}
			else
			{
				Vector2 batDir = (batEnd - batBegin).normalized;
				Vector2 previousBatDir = (previousBatEnd - previousBatBegin).normalized;
				
				// The swept test runs only when the bat turned. With parallel bats (dot within
				// 0.001 of ±1), a ball that misses the current segment is not hit.
				if(!FloatExt.AreEqual(Mathf.Abs(Vector2.Dot(batDir, previousBatDir)), 1.0f, 0.001f))
				{
					bool currentHitDensity = false;
					if(IsPositionHit(ballPosition, batBegin, batEnd, previousBatBegin, previousBatEnd))
					{
						currentHitDensity = true;
					}
					
					bool lastFrameHitDensity = false;
					if(IsPositionHit(ballLastPosition, batBegin, batEnd, previousBatBegin, previousBatEnd))
					{
						lastFrameHitDensity = true;
					}
					
					if(currentHitDensity && lastFrameHitDensity)
					{
						ballBatContact = BallBatContact.InBetween;
					}
					else if(currentHitDensity)
					{
						ballBatContact = BallBatContact.OverlapsCurrent;
					}
					else if(lastFrameHitDensity)
					{
						ballBatContact = BallBatContact.OverlapsLast;
					}
					
					hit = currentHitDensity || lastFrameHitDensity;
				}
			}
			
			return hit;
		}
		
		/// <summary>
		/// The quad between the previous and current bat is split along the batEnd–previousBatBegin
		/// diagonal into two triangles.
		/// </summary>
		private bool IsPositionHit(Vector2 pos, Vector2 batBegin, Vector2 batEnd, Vector2 previousBatBegin, Vector2 previousBatEnd)
		{
			return VectorTools.PointInTriangle(pos, batBegin, batEnd, previousBatBegin)
				|| VectorTools.PointInTriangle(pos, previousBatBegin, previousBatEnd, batEnd);
		}
	}
}
