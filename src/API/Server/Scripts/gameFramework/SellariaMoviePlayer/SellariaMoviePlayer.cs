/*
 * Plays full-screen movies on Android through a Java player object reached with AndroidJavaClass,
 * held by a singleton component that is created on first use. PlayMovie sets up the bridge when
 * needed and copies the movie to a readable file in the temporary cache. A "jar:" path is
 * extracted from the APK assets, and any other path is copied as a plain file. The resulting file
 * path is then handed to the Java side. OnSellariaMoviePlayBackDidFinished clears the playing and
 * initialised flags and raises OnMovieDidFinished, so the next PlayMovie runs Init again. The
 * Escape key and application pause or resume are passed to the Java player as stop and pause
 * calls.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class SellariaMoviePlayer : MonoBehaviour
{
    /// <summary>
    /// Starts with an empty delegate so it can be raised without a null check, even with no
    /// subscribers.
    /// </summary>
    public event Action OnMovieDidFinished = delegate() {};

	public static SellariaMoviePlayer Instance
	{
		get
		{
			// Creates a GameObject named after the type when none exists, using the same string
			// that Init passes to the Java side.
			if (_instance == null)
			{
				var go = new GameObject(typeof(SellariaMoviePlayer).ToString());
				Debug.Log("Creating SellariaMoviePlayer....");
				_instance = go.AddComponent<SellariaMoviePlayer>();
			}
            return _instance;
		}
	}
	
	public static bool IsValid
	{
		// Unlike Instance, this never creates the player.
		get { return _instance != null; }
	}
	
	private void Update()
	{
		// Unity reports the Android back key as Escape, so a back press stops playback once the
		// player is initialised.
		if (bridge != null && Input.GetKeyUp(KeyCode.Escape) && _initialised )
        {
			bridge.Call("StopMovie");
        }

	}

    public void Init(float desiredVolume)
	{
		_initialised = true;
		// The bridge is fetched again on every Init, and Init runs again after each finished
		// movie.
		bridge = new AndroidJavaClass("com.sellaria.SellariaMoviePlayerAndroid.MoviePlayerForUnity").GetStatic<AndroidJavaObject>("instance");
		bridge.Call("Init", GetType().ToString(), true, true, false, false, desiredVolume);
	}


	public void PlayMovie(string path, float desiredVolume)
	{
		if (!_initialised)
        {
			// The volume is used only when Init runs here; while already initialised, the
			// desiredVolume argument is ignored.
			Init(desiredVolume);
        }

		// A second request while a movie plays is only logged, because _videoIsPlaying is cleared
		// only by the finish callback.
		if (!_videoIsPlaying)
		{
            if (path.StartsWith("jar:"))
            {
                try
                {
                    path = path.Replace("jar:", string.Empty);
                    var tmpPath = UnZipJarFile(path);
                    // For "jar:movies/intro.mp4", the file is extracted to
                    // temporaryCachePath/movies/intro.mp4 and the path becomes that full file
                    // path.
                    path = tmpPath + path;
                }
                catch (Exception)
                {
                    // Couldn't unpack this! Just end...
                    OnSellariaMoviePlayBackDidFinished(string.Empty);
                    return;
                }
            }
            else
            {
                float timeStart = Time.time;
                // MoveToTempDir returns an empty string when the source file is missing, which is
                // checked below.
                path = MoveToTempDir(path);

                Debug.Log(string.Format("SellariaMoviePlayer.PlayMovie - Time to copy = {0} s.", Time.time - timeStart));
                if (path == string.Empty)
                {
                    // The failure is reported through the normal finish path, so listeners still
                    // get OnMovieDidFinished.
                    OnSellariaMoviePlayBackDidFinished(string.Empty);
                    return;
                }
            }
		
			bridge.Call("PlayMovie", path);
			_videoIsPlaying = true;
		}
		else
		{
			Debug.Log("An video request for [ " + path + "] has been done while there was already one running");
		}
	}
	
	/// <summary>
	/// The string argument is not used.
	/// </summary>
	private void OnSellariaMoviePlayBackDidFinished(string empty)
	{
		Debug.Log("Playback finished!");
		_videoIsPlaying = false;
		// Clearing this makes Init run again on the next PlayMovie.
		_initialised = false;
		
		OnMovieDidFinished();
	}

    // This will copy the file at path to Application.temporaryCachePath
    // this allows the path to be copied to a location where we can pass it as a file path to MediaPlayer
    string MoveToTempDir(string path)
    {
        Debug.Log(string.Format("SellariaMoviePlayer.MoveToTempDir - path='{0}'", path));

        // Get the extract to directory
        var extractTo = Application.temporaryCachePath + '/';

		// Get the file name
        var file = path;
        // Only the part after the last slash is kept, so "data/movies/intro.mp4" gives
        // "intro.mp4", and files with the same name from different folders map to one cache file.
        if (file.IndexOf('/') >= 0)
        {
            file = file.Substring((file.LastIndexOf('/') + 1));
        }

        Debug.Log(string.Format("SellariaMoviePlayer.MoveToTempDir - file='{0}'", file));

		// Ensure the file exists
        if (!File.Exists(path))
        {
            Debug.Log(string.Format("SellariaMoviePlayer.MoveToTempDir - File not found: '{0}'", path));
			return string.Empty;
        }
		
		// Copy the file
        if (!File.Exists(extractTo + file))
        {
            File.Copy(path, extractTo + file);
        }

        Debug.Log(string.Format("SellariaMoviePlayer.MoveToTempDir - return '{0}'", extractTo + file));

        // Return the extracted path
        return extractTo + file;

    }

    /// <summary>
    /// Extracts the asset named by path from inside the APK into the cache directory. Returns the
    /// cache directory with a trailing slash, or an empty string if the read fails, and the caller
    /// appends the asset path.
    /// </summary>
    string UnZipJarFile(string path)
    {
        string extractTo = Application.temporaryCachePath + '/';

        List<string> movies = new List<string>();
        movies.Add(path);

        foreach (string movie in movies)
        {
            if (!File.Exists(extractTo + movie))
            {
                WWW jarRequest = new WWW(("jar:file://" + Application.dataPath + "!/assets/" + movie));
                // Spins until the request completes, holding the main thread while the whole file
                // is read into memory.
                while (!jarRequest.isDone)
                {
                }

                if (!string.IsNullOrEmpty(jarRequest.error))
                {
                    Debug.Log(("Error unpacking 'jar:file://" + Application.dataPath + "!/assets/" + movie + "'"));
                    extractTo = string.Empty;
                    break;
                }
                // Creates any subfolders so that nested asset paths such as "movies/intro.mp4" can
                // be written.
                Directory.CreateDirectory(Path.GetDirectoryName((extractTo + movie)));
                File.WriteAllBytes((extractTo + movie), jarRequest.bytes);
            }
        }

        foreach (string movie in movies)
        {
            Debug.Log("Unpacked :: file " + extractTo + movie + " exist now ? " + File.Exists(extractTo + movie));
        }
        return extractTo;

    }

    private void OnApplicationPause(bool pause)
    {
        // On resume during playback the movie is stopped rather than resumed; in every other case
        // the pause flag is passed to the Java player.
        if (!pause && _videoIsPlaying)
        {
            if (bridge != null)
            {
                // We've paused whilst playing a video. This means the video has closed
                // so we need to alert it's finished.
                bridge.Call("StopMovie");
            }
        }
        else
        {
            if (bridge != null)
            {
                bridge.Call("PauseMovie", pause);
            }
        }
    }	
	
	private bool _videoIsPlaying = false;
	private bool _initialised = false;
	/// <summary>
	/// Because it is static, it stays set across Init calls.
	/// </summary>
	private static AndroidJavaObject bridge;
    private static SellariaMoviePlayer _instance;
	
}
