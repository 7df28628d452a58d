public class Singleton<T>
{
	protected static T _instance = default(T);

	/// <summary>
	/// Is the class already init
	/// </summary>
	/// <returns>bool</returns>
	public static bool IsValid()
	{
		return (_instance != null);
	}

	/// <summary>
	/// Singleton instance
	/// </summary>
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				// Created on first access; true lets T have a non-public parameterless
				// constructor.
				_instance = (T)System.Activator.CreateInstance(typeof(T), true);
			}
			return _instance;
		}
	}
}
