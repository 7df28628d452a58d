/*
 * Builds a task sequence that loads a level. It first loads each given asset bundle and then loads
 * the named scene, optionally additively. The sequence base class runs these subtasks in list
 * order, and DoExecute returns its combined status.
 */
using System.Collections.Generic;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
	public class LoadLevelTask : TaskSequence
	{
		private Task.Status status = Task.Status.Undefined;
			
		public LoadLevelTask(string levelName, List<BundlePath> bundles, bool allLevelsAdditive) : base(new List<Task>())
		{
			Init(levelName, bundles, allLevelsAdditive);
		}

		public LoadLevelTask(string levelName, bool allLevelsAdditive) : base(new List<Task>())
		{
			Init(levelName, new List<BundlePath>(), allLevelsAdditive);
		}

		/// <summary>
		/// Appends to the sequence, so the order is the bundles in list order followed by the
		/// scene. For bundles [A, B] the order is load A, load B, load scene. With no bundles, only
		/// the scene task is added. Each call adds more tasks.
		/// </summary>
		public void Init(string levelName, List<BundlePath> bundles, bool allLevelsAdditive)
		{
			foreach(BundlePath bundle in bundles)
			{
				_tasks.Add(new BundleLoadingTask(bundle));
			}
			_tasks.Add(new LoadSceneTask(levelName, allLevelsAdditive));
		}
		
		/// <summary>
		/// Keeps the status the sequence returns and reports that same value to the caller.
		/// </summary>
		protected override Task.Status DoExecute(float deltaTime)
		{
			status = base.DoExecute(deltaTime);
			return status;
		}
	}		
}
