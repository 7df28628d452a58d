// Stands in for the Audio Toolkit's AudioObject: one playing instance of an audio item, made by AudioController.Play.
// It is destroyed when it ends (stopped, or its non-looping item's length has passed).
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	AudioController _controller;
	AudioItem _audioItem;
	float _volume = 1f;
	float _pitch = 1f;
	float _delay = 0f;
	float _audioTime = 0f;
	float _stopAtTime = -1f;
	bool _paused = false;
	bool _stopped = false;

	public string audioID
	{
		get { return _audioItem.Name; }
	}

	public AudioItem audioItem
	{
		get { return _audioItem; }
	}

	public AudioCategory category
	{
		get { return _audioItem.category; }
	}

	public float volume
	{
		get { return _volume; }
		set { _volume = value; }
	}

	public float pitch
	{
		get { return _pitch; }
		set { _pitch = value; }
	}

	/// <summary>Seconds played so far.</summary>
	public float audioTime
	{
		get { return _audioTime; }
	}

	public float clipLength
	{
		get { return _audioItem.Length; }
	}

	internal void Init(AudioController controller, AudioItem item, float volume, float delay, float startTime)
	{
		_controller = controller;
		_audioItem = item;
		_volume = item.Volume * volume;
		_delay = delay;
		_audioTime = startTime;
	}

	/// <summary>Moves the play on by the time passed; returns false once it has ended.</summary>
	internal bool Advance(float deltaTime)
	{
		if (_stopped) return false;
		if (_paused) return true;

		if (_delay > 0f)
		{
			_delay -= deltaTime;
			if (_delay > 0f) return true;
			deltaTime = -_delay;
			_delay = 0f;
		}

		_audioTime += deltaTime * Mathf.Abs(_pitch);

		if (_stopAtTime >= 0f && _audioTime >= _stopAtTime) return false;
		if (!_audioItem.Loop && _audioTime >= _audioItem.Length) return false;
		return true;
	}

	public bool IsPlaying()
	{
		return !_stopped && !_paused;
	}

	public bool IsPaused()
	{
		return !_stopped && _paused;
	}

	public void Pause()
	{
		_paused = true;
	}

	public void Unpause()
	{
		_paused = false;
	}

	public void Stop()
	{
		if (_stopped) return;
		_stopped = true;
		if (_controller != null) _controller.OnAudioObjectEnded(this);
		Destroy(gameObject);
	}

	/// <summary>Stops after fading out for the given time.</summary>
	public void Stop(float fadeOutLength)
	{
		if (fadeOutLength <= 0f || _paused)
		{
			Stop();
		}
		else
		{
			_stopAtTime = _audioTime + fadeOutLength;
		}
	}
}
