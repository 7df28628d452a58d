/*
 * Initializes the object that carries a given tag, as an async task synchronized by two
 * multiplayer barriers. Run is polled until the tagged object exists, and then the "in" barrier is
 * opened once. When that barrier releases, the object's SceneInitialization starts
 * InitializeLevel. When initialization finishes, the "out" barrier is opened. On release the task
 * is done at once, except for the "SceneInitialization" tag, which first waits for the ball-game
 * intro setup.
 */
using GFAsyncLib;
using UnityEngine;

namespace Game
{
	public class InitializationTask : GFAsyncTask
	{
	
		/// <summary>
		/// Set once the "in" barrier has been opened, so repeated Run calls stop searching and no
		/// second barrier is created.
		/// </summary>
		private bool _initializationTriggered = false;
		private string _tagObjectToInitialize = string.Empty;
	
		public InitializationTask(GFAsyncTaskMgr asyncTaskMgr, string tagObjectToInitialize) : base (asyncTaskMgr, GFAsyncTask.Status.eActive)
		{
			_tagObjectToInitialize = tagObjectToInitialize;
		}
	
		private void OnInitSync(object data)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag(_tagObjectToInitialize);
			ISceneInitialization sceneInitialization = gameObject.GetComponent<SceneInitialization>();
			sceneInitialization.Initialized += OnInstantiationCompleted;
			sceneInitialization.InitializeLevel();		
		}
		
		/// <summary>
		/// Must be called repeatedly by the owner. Until an object with the tag is in the scene,
		/// each call just searches again.
		/// </summary>
		public void Run()
		{
			if (_initializationTriggered == false)
			{
				RetrieveInitializer();
			}
		}
		
		private void RetrieveInitializer()
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag(_tagObjectToInitialize);

			// The object may not be loaded yet; if it is missing, the flag stays false and the
			// next Run tries again.
			if (gameObject != null)
			{				
				MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializationTaskIn, OnInitSync);
				_initializationTriggered = true;
			}
		}
		
		/// <summary>
		/// Virtual so a subclass can change what happens after initialization. An override must
		/// still unsubscribe and open the "out" barrier, or the task never finishes.
		/// </summary>
		protected virtual void OnInstantiationCompleted(IAsyncInitialization caller)
		{
			caller.Initialized -= OnInstantiationCompleted;
			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.InitializationTaskOut, OnCompleteSync);
		}
		
		private void OnCompleteSync(object data)
		{
			// For the scene initializer, the intro animation is played and the task waits for the
			// model's setup event. For any other tag, such as the camera one, the task completes
			// here.
			if (_tagObjectToInitialize == "SceneInitialization")
			{
				ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += OnBallGameSetupCompleted;	
				ManagerSingleton<BallGameModel>.Instance.PlayIntroAnim();		
			}
			else
			{
				SetDone();
			}
			
		}
		
		/// <summary>
		/// Unsubscribes before finishing so a later setup event cannot call SetDone again.
		/// </summary>
		private void OnBallGameSetupCompleted()
		{
			ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= OnBallGameSetupCompleted;
			SetDone();
		}
	}
}
