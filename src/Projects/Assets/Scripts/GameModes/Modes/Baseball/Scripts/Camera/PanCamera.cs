using System;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Pans the camera within the plane through the target, with hysteresis. It stops once the
	/// target is within the inner radius of screen center and resumes only after the target leaves
	/// the outer radius.
	/// </summary>
	public class PanCamera : Sellaria_GameObject, IDisposable
	{
		public ICameraTarget Target;
        public Vector3 PanPlaneNormal;
		
		Camera _camera;
		
		[SerializeField]
		float ReachExponent = 1.2f;
		
		[SerializeField]
		float InnerDeadZoneDiameterRadius = 50f; // dead zone where the target is ignored as long as it stays in it
		
		[SerializeField]
		float OuterDeadZoneDiameterRadius = 200f; // additional radius to stay in camera mode
		
		bool _reachedTarget = false;
		
		bool ReachedTarget {
			get { return _reachedTarget; }
			set { _reachedTarget = value; }
		}
		
		public void Reset()
		{
			ReachedTarget = false;
		}
		
		protected override void Awake()
		{
			_camera = GetComponent<Camera>();
            base.Awake();
		}
		
		public void Dispose()
		{
			Target = null;
		}

		public void Execute(float deltaTime /* usually Time.deltaTime */)
		{
			if(Target != null && Target.Valid)
			{
				Vector3 targetPos = Target.Position;
				Vector3 cameraPos = GetPosition();
				
				Vector3 targetPosInScreenSpace = base.camera.WorldToScreenPoint(targetPos);
				targetPosInScreenSpace.z = 0f;
				
				// We compute the distance of the ball in screen space
				Vector3 screenCenter = ScreenCenter;
				float sqrDistance = screenCenter.SqrDistanceTo(targetPosInScreenSpace);
				
				// We check if the ball is in the dead zone
    			if(sqrDistance <= InnerDeadZoneDiameterRadius*InnerDeadZoneDiameterRadius)
				{
					ReachedTarget = true;
				}
				else if(ReachedTarget)
				{
    				if(sqrDistance >= OuterDeadZoneDiameterRadius*OuterDeadZoneDiameterRadius)
					{
						ReachedTarget = false;
					}
    			}
				
				if(ReachedTarget == false)
				{
					// We compute the direction of the ball relative to the center of the screen
					Vector3 deeperTargetPos = targetPosInScreenSpace + (screenCenter - targetPosInScreenSpace).normalized * InnerDeadZoneDiameterRadius*0.1f;
					
					Ray targetRay = base.camera.ScreenPointToRay(deeperTargetPos);
					Vector3 rayResult;
					
					VectorTools.RayPlaneIntersect(targetRay.origin, targetRay.direction, targetPos, PanPlaneNormal, out rayResult);
					Vector3 deeperBallPosInWorld = rayResult;
										
					Ray myRay = new Ray(cameraPos, base.transform.forward);
					VectorTools.RayPlaneIntersect(myRay.origin, myRay.direction, targetPos, PanPlaneNormal, out rayResult);
					Vector3 cameraTargetPosInWorld = rayResult;
														
					Vector3 diffInWorld = deeperBallPosInWorld - cameraTargetPosInWorld;
										
					// We compute the direction of the pan
					Vector3 direction = diffInWorld.normalized;
					
					float norm = diffInWorld.magnitude;
					// Speed grows faster than distance. With exponent 1.2, a 10-unit gap moves
					// about 15.8 units per second of Time.deltaTime.
					float offset = Mathf.Pow(norm, ReachExponent) * Time.deltaTime;
									
					// We update the position of the camera
					this.SetPosition(this.GetPosition() + direction *offset);
				}
			}
		}
		
				Vector3 ScreenCenter
				{
					get
					{
						return new Vector3(_camera.pixelWidth, _camera.pixelHeight)*0.5f;
					}
				}
	}
}
