// Stand-in for Unity's NetworkPlayer (UnityEngine): a peer of the legacy network (index 0 = this machine's player).
using System;

namespace UnityEngine
{
	public struct NetworkPlayer : IEquatable<NetworkPlayer>
	{
		internal int m_Index;

		internal NetworkPlayer(int index)
		{
			m_Index = index;
		}

		/// <summary>
		/// Fixed here: loopback for index 0 and empty for others. Unity reports the peer's real
		/// address.
		/// </summary>
		public string ipAddress { get { return m_Index == 0 ? "127.0.0.1" : ""; } }
		public int port { get { return m_Index == 0 ? Network.listenPort : 0; } }
		public string guid { get { return m_Index.ToString(); } }
		public string externalIP { get { return ipAddress; } }
		public int externalPort { get { return port; } }

		public static bool operator ==(NetworkPlayer lhs, NetworkPlayer rhs) { return lhs.m_Index == rhs.m_Index; }
		public static bool operator !=(NetworkPlayer lhs, NetworkPlayer rhs) { return lhs.m_Index != rhs.m_Index; }

		public bool Equals(NetworkPlayer other) { return m_Index == other.m_Index; }
		public override bool Equals(object other) { return other is NetworkPlayer && Equals((NetworkPlayer)other); }
		public override int GetHashCode() { return m_Index; }
		public override string ToString() { return m_Index.ToString(); }
	}
}
