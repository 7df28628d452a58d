// Stands in for the Facebook SDK's FbDebug: its log goes to Unity's log.
using UnityEngine;

public static class FbDebug
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}
}
