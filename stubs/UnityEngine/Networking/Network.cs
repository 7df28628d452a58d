// Stand-in for Unity's legacy Network (UnityEngine): this machine's peer state. A server can be started (it stays
// without connections: no other peer exists here); view ids, groups and network instantiation work locally.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Network
	{
		private static NetworkPeerType _peerType = NetworkPeerType.Disconnected;
		private static int _nextViewID = 1;
		private static readonly HashSet<int> _sendingDisabled = new HashSet<int>();
		private static readonly HashSet<int> _receivingDisabled = new HashSet<int>();

		static Network()
		{
			EngineLoop.Resetting += ResetState;
		}

		public static NetworkPeerType peerType { get { return _peerType; } }
		public static bool isServer { get { return _peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return _peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return new NetworkPlayer(0); } }
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
		public static int listenPort { get; private set; }
		public static int maxConnections { get; private set; }
		public static bool isMessageQueueRunning { get; set; } = true;
		public static int sendRate { get; set; } = 15;

		public static double time
		{
			get { return Time.realtimeSinceStartup; }
		}

		// Starts listening; scripts get OnServerInitialized as in Unity.
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (_peerType != NetworkPeerType.Disconnected)
				return NetworkConnectionError.AlreadyConnectedToServer;
			_peerType = NetworkPeerType.Server;
			Network.listenPort = listenPort;
			maxConnections = connections;
			Messages.SendToAll("OnServerInitialized", null);
			return NetworkConnectionError.NoError;
		}

		public static NetworkViewID AllocateViewID()
		{
			return new NetworkViewID(_nextViewID++, player);
		}

		public static void SetSendingEnabled(int group, bool enabled)
		{
			if (enabled)
				_sendingDisabled.Remove(group);
			else
				_sendingDisabled.Add(group);
		}

		public static void SetReceivingEnabled(NetworkPlayer player, int group, bool enabled)
		{
			if (enabled)
				_receivingDisabled.Remove(group);
			else
				_receivingDisabled.Add(group);
		}

		internal static bool IsSendingEnabled(int group)
		{
			return !_sendingDisabled.Contains(group);
		}

		// Instantiates the prefab for everyone; needs a started network (as in Unity). Its NetworkViews get new view
		// ids in the group, and its scripts get OnNetworkInstantiate.
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (_peerType == NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed Network.Instantiate because we are not connected.");
				return null;
			}
			Object clone = Object.Instantiate(prefab, position, rotation);
			GameObject go = clone as GameObject ?? (clone is Component ? ((Component)clone).gameObject : null);
			if (go == null)
				return clone;
			NetworkView firstView = null;
			foreach (NetworkView view in go.GetComponentsInChildren<NetworkView>(true))
			{
				view.viewID = AllocateViewID();
				view.group = group;
				if (firstView == null)
					firstView = view;
			}
			NetworkMessageInfo info = new NetworkMessageInfo();
			info.m_Sender = player;
			info.m_TimeStamp = time;
			info.m_View = firstView;
			go.SendMessage("OnNetworkInstantiate", info, SendMessageOptions.DontRequireReceiver);
			return clone;
		}

		// Destroys the object (on every peer; here only locally).
		public static void Destroy(GameObject gameObject)
		{
			Object.Destroy(gameObject);
		}

		public static void Destroy(NetworkViewID viewID)
		{
			foreach (NetworkView view in Object.FindObjectsOfType<NetworkView>())
				if (view.viewID == viewID)
					Object.Destroy(view.gameObject);
		}

		internal static void ResetState()
		{
			_peerType = NetworkPeerType.Disconnected;
			_nextViewID = 1;
			_sendingDisabled.Clear();
			_receivingDisabled.Clear();
			listenPort = 0;
		}
	}
}
