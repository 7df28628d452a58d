// Stand-in for the game's Android movie plug-in (the Java class com.sellaria.SellariaMoviePlayerAndroid.MoviePlayerForUnity,
// reached through AndroidJavaClass(...).GetStatic<AndroidJavaObject>("instance")). On a device it plays a movie file full
// screen and, when the movie ends or is stopped, sends "OnSellariaMoviePlayBackDidFinished" to the Unity object named in
// Init (UnitySendMessage, handed to the scripts on the main thread in a later frame). There is no screen or decoder here:
// a movie shows nothing and is over as soon as it starts, so the finish message follows every PlayMovie.
using System.IO;

namespace UnityEngine
{
	internal sealed class MoviePlayerForUnity : AndroidJavaObject
	{
		internal const string JavaClassName = "com.sellaria.SellariaMoviePlayerAndroid.MoviePlayerForUnity";
		const string FinishedMessage = "OnSellariaMoviePlayBackDidFinished";

		static MoviePlayerForUnity s_Instance;

		string m_ReceiverName;
		bool m_Playing;
		int m_FinishSentFrame = -1;

		MoviePlayerForUnity()
			: base(JavaClassName)
		{
			// Messages from the Java side reach the scripts during the frame loop, after Update.
			EngineLoop.AnimationStep += DeliverMessages;
			EngineLoop.Resetting += ResetState;
		}

		// The plug-in class's static fields: its single instance.
		internal static object GetStatic(string className, string fieldName)
		{
			if (className != JavaClassName || fieldName != "instance")
				return null;
			if (s_Instance == null)
				s_Instance = new MoviePlayerForUnity();
			return s_Instance;
		}

		public override void Call(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "Init":
					// Init(receiverObjectName, ... flags ..., volume)
					m_ReceiverName = args.Length > 0 ? args[0] as string : null;
					break;
				case "PlayMovie":
					PlayMovie(args.Length > 0 ? args[0] as string : null);
					break;
				case "StopMovie":
					if (m_Playing && m_FinishSentFrame < 0)
						SendFinished();
					break;
				case "PauseMovie":
					// Nothing is playing on a screen here, so there is nothing to pause or resume.
					break;
			}
		}

		void PlayMovie(string path)
		{
			m_Playing = true;
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				Debug.Log("MoviePlayerForUnity: no movie file at '" + path + "'");
			SendFinished();
		}

		void SendFinished()
		{
			m_FinishSentFrame = Time.frameCount;
		}

		void DeliverMessages()
		{
			if (m_FinishSentFrame < 0 || Time.frameCount <= m_FinishSentFrame)
				return;
			m_FinishSentFrame = -1;
			m_Playing = false;
			GameObject receiver = m_ReceiverName != null ? GameObject.Find(m_ReceiverName) : null;
			if (receiver == null)
			{
				Debug.LogWarning("UnitySendMessage: object " + m_ReceiverName + " not found for " + FinishedMessage);
				return;
			}
			receiver.SendMessage(FinishedMessage, string.Empty);
		}

		void ResetState()
		{
			m_ReceiverName = null;
			m_Playing = false;
			m_FinishSentFrame = -1;
		}
	}
}
