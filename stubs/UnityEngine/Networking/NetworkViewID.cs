// Stand-in for Unity's NetworkViewID (UnityEngine): the network-wide id of a NetworkView and its owner.
using System;

namespace UnityEngine
{
	public struct NetworkViewID : IEquatable<NetworkViewID>
	{
		internal int m_ID;
		internal NetworkPlayer m_Owner;

		internal NetworkViewID(int id, NetworkPlayer owner)
		{
			m_ID = id;
			m_Owner = owner;
		}

		public static NetworkViewID unassigned
		{
			get { return new NetworkViewID(0, new NetworkPlayer(0)); }
		}

		public bool isMine { get { return m_Owner == Network.player; } }
		public NetworkPlayer owner { get { return m_Owner; } }

		public static bool operator ==(NetworkViewID lhs, NetworkViewID rhs) { return lhs.m_ID == rhs.m_ID; }
		public static bool operator !=(NetworkViewID lhs, NetworkViewID rhs) { return lhs.m_ID != rhs.m_ID; }

		public bool Equals(NetworkViewID other) { return m_ID == other.m_ID; }
		public override bool Equals(object other) { return other is NetworkViewID && Equals((NetworkViewID)other); }
		public override int GetHashCode() { return m_ID; }

		public override string ToString()
		{
			return "AllocatedID: " + m_ID;
		}
	}
}
