using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	// Use this for initialization
	public void Awake ()
	{
		// Keeps this component's GameObject alive when a new scene loads.
		DontDestroyOnLoad( this );
	}
}
