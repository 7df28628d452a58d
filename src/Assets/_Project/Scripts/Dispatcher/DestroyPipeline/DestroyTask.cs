/*
 * Tears down a running match as an async task. The constructor subscribes to the ball-game model's
 * unsetup event and opens a multiplayer barrier. When the barrier releases, the simulation is
 * paused, the camera manager is disposed and the model's Unsetup coroutine is started. When
 * unsetup completes, the scene and camera initializers are disposed and the task is marked done.
 */
using GFAsyncLib;
using UnityEngine;
namespace Game
{
	public class DestroyTask : GFAsyncTask
	{
    public DestroyTask(GFAsyncTaskMgr asyncTaskMgr) : base(asyncTaskMgr, GFAsyncTask.Status.eActive)
		{
			ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted += OnUnsetupCompleted;

			// The teardown does not start here. It waits until the DestroyTask barrier calls
			// OnDestroyBarrier.
			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.DestroyTask, OnDestroyBarrier);
		}
	
		/// <summary>
		/// Unsubscribes first so the task finishes at most once, even if the model raises the event
		/// again.
		/// </summary>
		private void OnUnsetupCompleted()
		{
			ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted -= OnUnsetupCompleted;

			GameObject sceneObject = GameObject.FindGameObjectWithTag("SceneInitialization");
			GameObject cameraObject = GameObject.FindGameObjectWithTag("CameraInitialization");
		
			// Each tagged object is optional. A missing one is skipped, but when the object exists
			// it is expected to carry a SceneInitialization component.
			if (sceneObject != null)
			{
				ISceneInitialization sceneInitiatialization = sceneObject.GetComponent<SceneInitialization>();
				sceneInitiatialization.Dispose();
			}
			if (cameraObject != null)
			{
				ISceneInitialization sceneInitiatialization = cameraObject.GetComponent<SceneInitialization>();
				sceneInitiatialization.Dispose();
			}
			// Only after both disposals does the task report done to its manager.
			SetDone();
		}
	
		/// <summary>
		/// Pauses the simulation before disposing the cameras and unsetting the model. The model's
		/// completion event then drives OnUnsetupCompleted.
		/// </summary>
		private void OnDestroyBarrier(object o)
		{
			ManagerSingleton<SimulationManager>.Instance.SetPause(true);
			ManagerSingleton<CameraManager>.Instance.Dispose();
			ManagerSingleton<BallGameModel>.Instance.StartCoroutine(ManagerSingleton<BallGameModel>.Instance.Unsetup());
		}
	}
}
