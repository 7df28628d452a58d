/*
 * Builds a task sequence that unloads a level. It first runs a scene-unload task and then unloads
 * each given bundle in reverse order, undoing what LoadLevelTask loaded. DoExecute returns the
 * status of the sequence.
 */
using System.Collections.Generic;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
	public class UnloadLevelTask : TaskSequence
	{
		private Task.Status status = Task.Status.Undefined;
			
		public UnloadLevelTask(List<BundlePath> bundles) : base(new List<Task>())
		{
			Init(bundles);
		}

		public UnloadLevelTask() : base(new List<Task> ())
		{
			Init(new List<BundlePath>());
		}

		/// <summary>
		/// Scene unloading comes first, then the bundles from last to first. For bundles [A, B] the
		/// order is unload scene, unload B, unload A, the reverse of LoadLevelTask. Each call
		/// appends more tasks.
		/// </summary>
		public void Init(List<BundlePath> bundles)
		{
			_tasks.Add(new UnloadSceneTask());
			for(int i = bundles.Count - 1; i >= 0; i--)
			{
				_tasks.Add(new BundleUnloadingTask(bundles[i]));
			}
		}
		
		protected override Task.Status DoExecute(float deltaTime)
		{
			status = base.DoExecute(deltaTime);
			return status;
		}
	}		
}
