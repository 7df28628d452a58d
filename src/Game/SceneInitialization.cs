using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	// Helper component that will automatically create and configure something on level load.

	/// <summary>
	/// SceneInitialization helps you create prefab on loaded scene, and define your create prefab execution.
	/// For example, if you want to create prefab1 before prefab2, you can define this in the inspector by inserting
	/// gameObject of prefab1 at index 0, and gameObject of prefab2 at index 1.
	/// </summary>
	public class SceneInitialization : MonoBehaviour, System.IDisposable, ISceneInitialization, IAsyncInitialization
	{
		/// <summary>
		/// When set, this initializer and every instance it creates survive scene loads together.
		/// </summary>
		[SerializeField] protected bool _dontDestroyOnLoad;
		[SerializeField] protected Object[] _prefabs;

		/// <summary>
		/// Holds every instance created so far; Dispose walks this list.
		/// </summary>
		protected List<GameObject> _createdObjects = new List<GameObject>();

		/// <summary>
		/// Index of the next prefab to create. It persists between calls so that a resumed
		/// CreateInstances continues where it stopped.
		/// </summary>
		protected int _currentPrefab;
		protected int _numberOfPendingInitialization = 0;

		/// <summary>
		/// The empty default handler means Initialized can be raised with no null check.
		/// </summary>
		public event OnInitialized Initialized = (IAsyncInitialization a) => { };

		void Awake()
		{
			if(_dontDestroyOnLoad)
				DontDestroyOnLoad(this);
		}

		public void InitializeLevel()
		{
			CreateInstances();
		}

		// The trickiest part of the job is to disableLoadingScreen the prefabs AFTER all of them are created. The reason is that due to some prefabs being async initialized, they have to be actually instantiated
		// while the loading screen hides the process from the user. Otherwise the game might flicker etc.
		void CreateInstances()
		{
			int numberOfPrefabs = _prefabs.Length;

			while (_currentPrefab < numberOfPrefabs)
			{
				// Each entry must be a GameObject, or this cast throws InvalidCastException.
				GameObject prefab = (GameObject)Instantiate(_prefabs[_currentPrefab]);

				if(_dontDestroyOnLoad)
					DontDestroyOnLoad(prefab);

				_createdObjects.Add(prefab);

				// Only components on the instance's root object are checked, so async initializers
				// on child objects are not waited for.
				Component[] monoBaseBehaviors = prefab.GetComponents<MonoBehaviour>();

				foreach (Component monoBaseBehavior in monoBaseBehaviors)
				{
					if (monoBaseBehavior is IAsyncInitialization)
					{
						IAsyncInitialization initializer = monoBaseBehavior as IAsyncInitialization;
						initializer.Initialized += OnComponentInitialized;
						_numberOfPendingInitialization++;
					}
				}

				// Wait until the asynchronous initializer makes the calls to finalize.
				if (_numberOfPendingInitialization > 0)
				{
					// The index advances before returning, so resuming never creates this prefab a
					// second time.
					_currentPrefab++;
					return;
				}
				
				_currentPrefab++;
			}

			// Dispatch the event if the prefabs are done initializing.
			if (_currentPrefab >= numberOfPrefabs)
			{
				// An empty prefab array reaches this point at once and finishes immediately.
				OnDidCreateInstances();
			}
		}

		protected virtual void OnDidCreateInstances()
		{
			// Default behavior is to dispatch the finished initialization.
			DispatchInitialized();
		}

		protected void DispatchInitialized()
		{
			Initialized(this);
		}

		protected void OnComponentInitialized(IAsyncInitialization caller)
		{
			// Unsubscribing stops a second Initialized from the same component from lowering the
			// count again.
			caller.Initialized -= OnComponentInitialized;

			_numberOfPendingInitialization--;

			if (_numberOfPendingInitialization == 0)
				CreateInstances();			// Resume instantiation process.
		}

		public void Dispose()
		{
			foreach(GameObject prefab in _createdObjects)
			{
				MonoBehaviour[] monoBaseBehaviors = prefab.GetComponents<MonoBehaviour>();

				foreach(MonoBehaviour monoBaseBehavior in monoBaseBehaviors)
				{
					if(monoBaseBehavior is System.IDisposable)
						(monoBaseBehavior as System.IDisposable).Dispose();
				}
			}
		}
	}
}
