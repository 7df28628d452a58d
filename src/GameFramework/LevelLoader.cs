using System;
using UnityEngine;

/// <summary>
/// Service that loads the levels of the build by name and tells when a level is loaded.
/// </summary>
public class LevelLoader : UnityService<LevelLoader> {

	// Members
	private string _loadingLevelName;
	private AsyncOperation _loadingOperation;

	// Events
	public event Action<string> LevelLoadingFinished = (levelName) => { };

	// Methods
	public void LoadLevelFromBuildTargets(string levelName, bool additive){
		_loadingLevelName = levelName;
		if(additive){
			_loadingOperation = Application.LoadLevelAdditiveAsync(levelName);
		}
		else{
			_loadingOperation = Application.LoadLevelAsync(levelName);
		}
	}

	public override void Update(){
		if(_loadingOperation != null && _loadingOperation.isDone){
			string levelName = _loadingLevelName;
			_loadingOperation = null;
			_loadingLevelName = null;
			LevelLoadingFinished(levelName);
		}
	}
}
