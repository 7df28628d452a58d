// Stand-in for Unity's Debug (UnityEngine): log lines to standard error; drawing helpers draw nothing (no renderer).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Silences Log and LogWarning (errors and exceptions are always written).
		public static bool Quiet { get; set; }

		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			if (!Quiet)
				Write("Log", message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			if (!Quiet)
				Write("Warning", message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Write("Error", message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			// An error line with the exception's type, message and stack (Unity's console shows exceptions as errors).
			Write("Error", exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		static void Write(string kind, object message)
		{
			Console.Error.WriteLine("[Unity " + kind + "] " + (message != null ? message.ToString() : "Null"));
		}

		// Scene-view gizmo lines: a player build shows nothing.
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		// Pauses the editor; a player has no editor to pause.
		public static void Break()
		{
		}
	}
}
