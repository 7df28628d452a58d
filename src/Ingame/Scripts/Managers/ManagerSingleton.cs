//----------------------------------------------
// Base class for manager classes that need to be accessed globally while running
// T -> Class of the singleton
//----------------------------------------------

using UnityEngine;


public class ManagerSingleton<T> : MonoBehaviour where T : Component
{
	protected static T _instance;

	/// <summary>
	/// Is the class already init
	/// </summary>
	/// <returns>bool</returns>
	static public bool IsValid()
	{
		return (_instance != null);
	}

	/// <summary>
	/// Singleton instance
	/// </summary>
	static public T Instance
	{
		// Null until an instance's Awake has run; nothing is created on demand.
		get { return _instance; }
	}

	/// <summary>
	/// Call to init the singleton
	/// </summary>
	protected virtual void Awake()
	{
		// The first instance wins. Later instances neither replace it nor run Init, and they are
		// not destroyed.
		if (_instance == null)
		{
            _instance = this as T;
			Init();
		}
	}

	/// <summary>
	/// Called only first time when singleton is init
	/// </summary>
	protected virtual void Init()
	{

	}

	/// <summary>
	/// Called only once when singleton will be destroyed
	/// </summary>
	protected virtual void DoDestroy()
	{

	}

	private void OnDestroy()
	{
		// Only the registered instance clears the static, so destroying a duplicate leaves the
		// singleton in place.
		if (_instance == this)
		{
			DoDestroy();
			_instance = null;
		}
	}
}
