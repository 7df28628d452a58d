// Stands in for the Audio Toolkit's AudioController: plays audio items by ID, grouped in categories.
// There is no sound device: each Play makes an AudioObject that counts as playing until it is stopped or,
// for a non-looping item, until the item's Length has passed. GetPlayingAudioObjects lists what is playing.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	/// <summary>The categories with their items, as set up in the scene.</summary>
	public AudioCategory[] AudioCategories;

	Dictionary<string, AudioItem> _audioItems;
	readonly List<AudioObject> _playing = new List<AudioObject>();
	AudioObject _currentMusic;

	protected override void Awake()
	{
		base.Awake();
		InitializeAudioItems();
	}

	void InitializeAudioItems()
	{
		_audioItems = new Dictionary<string, AudioItem>();
		if (AudioCategories == null) return;
		foreach (AudioCategory category in AudioCategories)
		{
			if (category == null || category.AudioItems == null) continue;
			foreach (AudioItem item in category.AudioItems)
			{
				if (item == null || string.IsNullOrEmpty(item.Name)) continue;
				item.category = category;
				if (_audioItems.ContainsKey(item.Name))
				{
					Debug.LogWarning("Multiple audio items with name '" + item.Name + "'");
					continue;
				}
				_audioItems.Add(item.Name, item);
			}
		}
	}

	void Update()
	{
		float deltaTime = Time.unscaledDeltaTime;
		for (int i = _playing.Count - 1; i >= 0; --i)
		{
			AudioObject ao = _playing[i];
			if (ao == null)
			{
				_playing.RemoveAt(i);
			}
			else if (!ao.Advance(deltaTime))
			{
				ao.Stop();
			}
		}
	}

	internal void OnAudioObjectEnded(AudioObject ao)
	{
		_playing.Remove(ao);
		if (_currentMusic == ao) _currentMusic = null;
	}

	AudioItem _GetAudioItem(string audioID)
	{
		if (_audioItems == null) InitializeAudioItems();
		AudioItem item;
		if (audioID != null && _audioItems.TryGetValue(audioID, out item)) return item;
		return null;
	}

	AudioObject _Play(string audioID, Transform parent, Vector3 worldPosition, float volume, float delay, float startTime)
	{
		AudioItem item = _GetAudioItem(audioID);
		if (item == null)
		{
			Debug.LogWarning("Audio item with name '" + audioID + "' does not exist");
			return null;
		}

		// No AudioSource or clip is added, so nothing is heard, unlike the Audio Toolkit, which
		// plays the item's clip; here the object only counts time, advanced in Update by unscaled
		// time.
		GameObject go = new GameObject("AudioObject:" + audioID);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		else
		{
			go.transform.parent = transform;
			go.transform.position = worldPosition;
		}

		AudioObject ao = go.AddComponent<AudioObject>();
		ao.Init(this, item, volume, delay, startTime);
		_playing.Add(ao);
		return ao;
	}

	List<AudioObject> _GetPlayingAudioObjects(string audioID, bool includePausedAudio)
	{
		List<AudioObject> result = new List<AudioObject>();
		foreach (AudioObject ao in _playing)
		{
			if (ao == null) continue;
			if (audioID != null && ao.audioID != audioID) continue;
			if (ao.IsPlaying() || (includePausedAudio && ao.IsPaused())) result.Add(ao);
		}
		return result;
	}

	List<AudioObject> _GetCategoryAudioObjects(string categoryName)
	{
		List<AudioObject> result = new List<AudioObject>();
		foreach (AudioObject ao in _playing)
		{
			if (ao != null && ao.category != null && ao.category.Name == categoryName) result.Add(ao);
		}
		return result;
	}

	AudioCategory _GetCategory(string name)
	{
		if (AudioCategories == null) return null;
		foreach (AudioCategory category in AudioCategories)
		{
			if (category != null && category.Name == name) return category;
		}
		return null;
	}

	// ----- public (static) interface, as the toolkit's

	static public AudioObject Play(string audioID)
	{
		return Instance._Play(audioID, null, Instance.transform.position, 1f, 0f, 0f);
	}

	static public AudioObject Play(string audioID, Transform parentObj)
	{
		return Instance._Play(audioID, parentObj, Vector3.zero, 1f, 0f, 0f);
	}

	static public AudioObject Play(string audioID, Transform parentObj, float volume, float delay = 0f, float startTime = 0f)
	{
		return Instance._Play(audioID, parentObj, Vector3.zero, volume, delay, startTime);
	}

	static public AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj = null)
	{
		return Instance._Play(audioID, parentObj, worldPosition, 1f, 0f, 0f);
	}

	static public AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f)
	{
		return Instance._Play(audioID, null, Instance.transform.position, volume, delay, startTime);
	}

	/// <summary>Plays the item as the music, stopping the music playing before.</summary>
	static public AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		AudioController ac = Instance;
		if (ac._currentMusic != null) ac._currentMusic.Stop();
		ac._currentMusic = ac._Play(audioID, null, ac.transform.position, volume, delay, startTime);
		return ac._currentMusic;
	}

	static public bool StopMusic(float fadeOut = 0f)
	{
		AudioController ac = Instance;
		if (ac._currentMusic == null) return false;
		ac._currentMusic.Stop(fadeOut);
		return true;
	}

	/// <summary>Stops every playing instance of the item; false if none was playing.</summary>
	static public bool Stop(string audioID, float fadeOut = 0f)
	{
		List<AudioObject> objects = Instance._GetPlayingAudioObjects(audioID, true);
		foreach (AudioObject ao in objects) ao.Stop(fadeOut);
		return objects.Count > 0;
	}

	static public void StopAll(float fadeOut = 0f)
	{
		foreach (AudioObject ao in Instance._GetPlayingAudioObjects(null, true)) ao.Stop(fadeOut);
	}

	static public void StopCategory(string categoryName, float fadeOut = 0f)
	{
		foreach (AudioObject ao in Instance._GetCategoryAudioObjects(categoryName)) ao.Stop(fadeOut);
	}

	static public bool IsPlaying(string audioID)
	{
		return Instance._GetPlayingAudioObjects(audioID, false).Count > 0;
	}

	/// <summary>The audio objects playing now (and the paused ones if asked).</summary>
	static public List<AudioObject> GetPlayingAudioObjects(bool includePausedAudio = false)
	{
		return Instance._GetPlayingAudioObjects(null, includePausedAudio);
	}

	/// <summary>The playing audio objects of one item.</summary>
	static public List<AudioObject> GetPlayingAudioObjects(string audioID, bool includePausedAudio = false)
	{
		return Instance._GetPlayingAudioObjects(audioID, includePausedAudio);
	}

	static public AudioItem GetAudioItem(string audioID)
	{
		return Instance._GetAudioItem(audioID);
	}

	static public AudioCategory GetCategory(string name)
	{
		return Instance._GetCategory(name);
	}

	static public void PauseAll(float fadeOut = 0f)
	{
		// The fadeOut is ignored and each object pauses at once, whereas the Audio Toolkit fades
		// the audio out before pausing it.
		foreach (AudioObject ao in Instance._GetPlayingAudioObjects(null, false)) ao.Pause();
	}

	static public void UnpauseAll(float fadeIn = 0f)
	{
		// The fadeIn is ignored, so playback resumes at full volume at once instead of fading in
		// as in the Audio Toolkit.
		foreach (AudioObject ao in Instance._GetPlayingAudioObjects(null, true)) ao.Unpause();
	}

	static public void PauseCategory(string categoryName, float fadeOut = 0f)
	{
		// As in PauseAll, fadeOut is ignored here and the category pauses at once.
		foreach (AudioObject ao in Instance._GetCategoryAudioObjects(categoryName)) ao.Pause();
	}

	static public void UnpauseCategory(string categoryName, float fadeIn = 0f)
	{
		// As in UnpauseAll, fadeIn is ignored here.
		foreach (AudioObject ao in Instance._GetCategoryAudioObjects(categoryName)) ao.Unpause();
	}

	static public void SetCategoryVolume(string name, float volume)
	{
		AudioCategory category = Instance._GetCategory(name);
		if (category != null)
		{
			category.Volume = volume;
		}
		else
		{
			Debug.LogWarning("No audio category with name " + name);
		}
	}

	static public float GetCategoryVolume(string name)
	{
		AudioCategory category = Instance._GetCategory(name);
		if (category != null) return category.Volume;
		Debug.LogWarning("No audio category with name " + name);
		return 0f;
	}
}
