using UnityEngine;

namespace GameFramework
{
	// Shows the last message it was given at the top of the screen.
	public class ScreenLog : MonoBehaviour
	{
		public static string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		void OnGUI()
		{
			GUI.Label(new Rect(10, 10, Screen.width - 20, Screen.height - 20), _message);
		}

		private static string _message = string.Empty;
	}
}
