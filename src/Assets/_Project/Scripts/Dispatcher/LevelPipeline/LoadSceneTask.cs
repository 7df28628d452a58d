/*
 * Loads one scene through the LevelLoader service as a task. DoStart subscribes to the loader's
 * finished event and starts the load. DoExecute reports Undefined until the event handler unloads
 * unused assets and marks the task succeeded.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	public class LoadSceneTask : Task
	{
		private string levelName;
		private bool allLevelsAdditive;
		private Status status = Status.Undefined;
		
		public LoadSceneTask(string levelName, bool allLevelsAdditive) : base()
		{
			this.levelName = levelName;
			this.allLevelsAdditive = allLevelsAdditive;
		}
	
		protected override void DoStart() 
		{
			base.DoStart();
			// Subscribes before the load starts, so a load that finishes right away still reaches
			// the handler.
			UnityService<LevelLoader>.Instance.LevelLoadingFinished += OnLevelLoadingFinished;	
			UnityService<LevelLoader>.Instance.LoadLevelFromBuildTargets(levelName, allLevelsAdditive);
		}

		/// <summary>
		/// Returns the stored status, which stays Undefined until OnLevelLoadingFinished sets it to
		/// Succeeded. No failure path sets Failed.
		/// </summary>
		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);
			return status;
		}
		
		/// <summary>
		/// Unloads unused assets and unsubscribes before succeeding, so a later load does not call
		/// this task again.
		/// </summary>
		private void OnLevelLoadingFinished(string levelName)
		{
			Resources.UnloadUnusedAssets();
			UnityService<LevelLoader>.Instance.LevelLoadingFinished -= OnLevelLoadingFinished;
			status = Status.Succeeded;
		}
	}
}
