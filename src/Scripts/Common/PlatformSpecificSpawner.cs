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
				GameObject gameObject = (GameObject)Instantiate((GameObject)GameObjectToSpawn);
				gameObject.transform.parent = transform;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				gameObject.transform.localScale = Vector3.one;
			}
		}
	}

	public class PlatformSpecificSpawner : MonoBehaviour
{
	public PlatformDependentGameObject GameObjectToSpawn;
	
	void Awake()
	{
		GameObject gameObject = (GameObject)Instantiate((GameObject)GameObjectToSpawn);
		gameObject.transform.parent = transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
	}
}
}
