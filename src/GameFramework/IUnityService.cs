/*
 * Contract for plain-class services that UnityServiceManager ticks and pauses.
 */
using UnityEngine;

public interface IUnityService {

	// Methods
	void Start();
	void Update();
	void OnApplicationPauseOrQuit(bool pause);

	// Properties
	bool IsPaused { get; set; }
}
