/*
 * Glides the object in a straight line, from where it was when enabled to TargetPosition, over
 * SnapTime seconds, updating each LateUpdate.
 */
using UnityEngine;
using GameFramework;
using GameFramework.debug;

namespace Game
{
	[RequireComponent(typeof(Camera))]
	public class SnapCamera : Sellaria_GameObject
	{
		public Vector3 TargetPosition;
		
		public float SnapTime = 1f;
		
		float mf_StartTime = 0f;
		Vector3 mv3_StartPosition;
		
		void OnEnable()
		{
			mf_StartTime = Time.time;
			mv3_StartPosition = this.GetPosition();
		}
		
		protected override void LateUpdate() {
			// Lerp clamps alpha to 0..1. Example: 0.5 s into a 1 s SnapTime gives alpha 0.5, which
			// is the midpoint; after SnapTime the object stays on the target.
			float alpha = (Time.time - mf_StartTime)/SnapTime;
			this.SetPosition(Vector3.Lerp(mv3_StartPosition, TargetPosition, alpha));
		}
	}
}
