using System;
using UnityEngine;
using GameFramework;

namespace Game
{
	public class UnloadSceneTask : Task
	{
		private const string kEmptySceneName = "EmptyScene";
		
		private Status status = Status.Undefined;
		private AsyncOperation _unloadUnusedAssets = null;
		
		public UnloadSceneTask() : base()
		{
		}
	
		protected override void DoStart() 
		{
			base.DoStart();
			UnityService<LevelLoader>.Instance.LevelLoadingFinished += OnLevelLoadingFinished;	
			// The current scene is left by loading the empty scene with allLevelsAdditive set to
			// false.
			UnityService<LevelLoader>.Instance.LoadLevelFromBuildTargets(kEmptySceneName, false);
		}

		/// <summary>
		/// Success needs both steps: the empty scene has finished loading and the asset unload
		/// operation is done.
		/// </summary>
		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);
			if (_unloadUnusedAssets != null && _unloadUnusedAssets.isDone)
			{
				// It is mandatory to dereference this AsyncOperation for any garbage collection to occur.
				_unloadUnusedAssets = null;
				
				// Call GC (it's a synchronous (heavy) operation but at least It'll be isolated by a barrier!)
				System.GC.Collect();
				
				status = Status.Succeeded;	
			}
			return status;
		}
		
		private void OnLevelLoadingFinished(string levelName)
		{
			// The asset unload starts only after the empty scene has loaded, and the handler
			// removes itself so it runs once.
			_unloadUnusedAssets = Resources.UnloadUnusedAssets();
			UnityService<LevelLoader>.Instance.LevelLoadingFinished -= OnLevelLoadingFinished;
		}
	}
}
