/*
 * Both spawners instantiate a platform-dependent prefab as a child of this object and then reset
 * its local position, rotation and scale, so the copy sits on the spawner's origin. The streamed
 * variant does this in Start and skips it when the cast to GameObject yields null; the other does
 * it in Awake with no such check.
 */
using UnityEngine;

namespace Game
{
	public class PlatformDependentStreamedObjectSpawner : MonoBehaviour
	{
		public PlatformDependentStreamedGameObject GameObjectToSpawn;
	
		// Use this for initialization
		void Start () 
		{
			if ((GameObject)GameObjectToSpawn != null)
			{
				GameObject spawned = (GameObject)Instantiate((GameObject)GameObjectToSpawn);
				// Setting the parent keeps the world pose, so the local values are reset
				// afterwards to place the copy relative to this spawner.
				spawned.transform.parent = transform;
				spawned.transform.localPosition = Vector3.zero;
				spawned.transform.localRotation = Quaternion.identity;
				spawned.transform.localScale = Vector3.one;
			}
		}
	}

	public class PlatformSpecificSpawner : MonoBehaviour
{
	public PlatformDependentGameObject GameObjectToSpawn;
	
	void Awake()
	{
		GameObject spawned = (GameObject)Instantiate((GameObject)GameObjectToSpawn);
		spawned.transform.parent = transform;
		spawned.transform.localPosition = Vector3.zero;
		spawned.transform.localRotation = Quaternion.identity;
		spawned.transform.localScale = Vector3.one;
	}
}
}
