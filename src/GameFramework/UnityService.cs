/*
 * Lazily creates one instance of each service type T and registers it with UnityServiceManager,
 * which then drives its Start, Update and pause callbacks; the virtual hooks here do nothing until
 * overridden.
 */
using System;
using System.Collections;

public class UnityService<T> : IUnityService where T : class, IUnityService {

	// Members
	private static T _instance;

	// Properties
	public bool IsPaused { get; set; }

	public static T Instance{
		get{ 
			if(_instance == null){
				NewInstance();
			}
			return _instance;
		}
	}

	// Methods
	public static void Instantiate(){
		if(_instance == null){
			NewInstance();
		}
	}

	public virtual void Start(){
	}

	public virtual void Update(){
	}

	public virtual void OnApplicationPauseOrQuit(bool pause){
	}

	/// <summary>
	/// Plain classes cannot run coroutines, so this one runs on the manager's MonoBehaviour.
	/// </summary>
	protected void StartCoroutine(IEnumerator coroutine){
		UnityServiceManager.Instance.StartCoroutine(coroutine);
	}

	private static void NewInstance(){
		_instance = Activator.CreateInstance<T>();
		UnityServiceManager.Instance.Register(_instance);
	}
}
