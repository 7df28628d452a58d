// Stand-in for Unity's NetworkMessageInfo (UnityEngine): who sent a network message, when, through which view.
namespace UnityEngine
{
	public struct NetworkMessageInfo
	{
		internal NetworkPlayer m_Sender;
		internal double m_TimeStamp;
		internal NetworkView m_View;

		public NetworkPlayer sender { get { return m_Sender; } }
		public double timestamp { get { return m_TimeStamp; } }
		public NetworkView networkView { get { return m_View; } }
	}
}
