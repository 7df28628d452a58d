using UnityEngine;
using System;

/// <summary> Holds names of videos to play at the start of the game. </summary>
public class BootVideos : ScriptableObject {
	[SerializeField]
	private PlatformVideoCollection[] _platformVideos;

	/// <summary> Gets the boot videos for a specific platform. </summary>
	/// <returns>The boot videos.</returns>
	public String[] Get() {
		RuntimePlatform platform = Application.platform;
		// The first entry for the running platform wins, and later duplicates are ignored.
		String[] bootVideos = null;

		foreach (PlatformVideoCollection platformVideo in _platformVideos) {
			if (platformVideo.Platform == platform) {
				bootVideos = platformVideo.BootVideos;
				break;
			}
		}

		// No matching entry, or one whose array is null, yields an empty array, so callers never
		// get null. A found array is returned as stored, not copied.
		if (bootVideos == null) {
			bootVideos = new String[0];
		}

		return bootVideos;
	}
}

/// <summary> Holds a collection of videos to play on a certain platform. </summary>
[Serializable]
public class PlatformVideoCollection {
	[SerializeField]
	private RuntimePlatform _platform;
	[SerializeField]
	private string[] _bootVideos;

	public RuntimePlatform Platform {
		get {
			return _platform;
		}
	}

	public String[] BootVideos {
		get {
			return _bootVideos;
		}
	}
}
