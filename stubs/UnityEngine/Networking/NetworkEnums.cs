// Stand-in for Unity's legacy networking enums (UnityEngine): RPCMode, NetworkPeerType, NetworkConnectionError,
// NetworkDisconnection, NetworkStateSynchronization.
namespace UnityEngine
{
	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		OthersBuffered = 5,
		All = 2,
		AllBuffered = 6,
	}

	public enum NetworkPeerType
	{
		Disconnected = 0,
		Server = 1,
		Client = 2,
		Connecting = 3,
	}

	public enum NetworkConnectionError
	{
		NoError = 0,
		RSAPublicKeyMismatch = 21,
		InvalidPassword = 23,
		ConnectionFailed = 15,
		TooManyConnectedPlayers = 18,
		ConnectionBanned = 22,
		AlreadyConnectedToServer = 16,
		AlreadyConnectedToAnotherServer = -1,
		CreateSocketOrThreadFailure = -2,
		IncorrectParameters = -3,
		EmptyConnectTarget = -4,
		InternalDirectConnectFailed = -5,
		NATTargetNotConnected = 69,
		NATTargetConnectionLost = 71,
		NATPunchthroughFailed = 73,
	}

	public enum NetworkDisconnection
	{
		LostConnection = 20,
		Disconnected = 19,
	}

	public enum NetworkStateSynchronization
	{
		Off = 0,
		ReliableDeltaCompressed = 1,
		Unreliable = 2,
	}
}
