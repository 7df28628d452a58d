/*
 * Hosts registered services on one persistent GameObject, created on first access, and forwards
 * Unity's frame and application callbacks to them. Registering queues a service, so its Start runs
 * on the manager's next Start or Update, before that frame's Update calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnityServiceManager : MonoBehaviour {

	// Members
	private static UnityServiceManager _instance;

	private List<IUnityService> _services;
	private List<IUnityService>	_servicesToStart;
	
	public List<string> Services;

	// Properties
	public static UnityServiceManager Instance{ get{ return GetInstance();}}
	
	// Methods
	public void Awake(){
		_services = new List<IUnityService>();
		_servicesToStart = new List<IUnityService>();
		Services = new List<string>();
	}

	private void Start(){
		StartServices();
	}

	public void Register(IUnityService service){
		if(service != null){
			_services.Add(service);
			_servicesToStart.Add(service);
			
			Services.Add(service.GetType().ToString());
		}
		else{
			Debug.LogError("Trying to register a null service");
		}
	}

	private void Update(){
		StartServices();

		for(int i = 0; i < _services.Count; i++){
			// Paused services still get pause and quit callbacks; only Update is skipped.
			if(!_services[i].IsPaused){
				_services[i].Update();
			}
		}
	}

	private void OnApplicationPause(bool pause){
		if(_services != null){
			foreach(IUnityService service in _services){
				service.OnApplicationPauseOrQuit(pause);
			}
		}
	}

	private void OnApplicationQuit(){
		if(_services != null){
			foreach(IUnityService service in _services){
				service.OnApplicationPauseOrQuit(true);
			}
		}
	}
	
	private static UnityServiceManager GetInstance(){
		if(_instance == null){
			GameObject go = new GameObject("UnityServiceManager");
			DontDestroyOnLoad(go);
			// AddComponent runs Awake at once, so the lists exist before the first Register call
			// that caused this creation.
			_instance = go.AddComponent<UnityServiceManager>();
		}
		return _instance;
	}

	private void StartServices(){
		if(_servicesToStart.Count > 0){
			// Copying and clearing first lets a Start that registers more services queue them for
			// the next frame instead of changing the list being looped over.
			List<IUnityService> toStart = new List<IUnityService>(_servicesToStart);
			_servicesToStart.Clear();
			foreach(IUnityService service in toStart){
				service.Start();
			}
		}
	}
}
