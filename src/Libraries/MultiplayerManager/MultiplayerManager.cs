/*
 * Runs two-player networking over Unity's legacy Network API: it hosts a server, reacts to connect
 * and disconnect messages, and forwards them as C# events. It also keeps barriers, which run a
 * callback on each peer once both have reached the same step, using an RPC on the manager's
 * network view. Each frame, Update ticks the barriers, then Game.Core, then the active connection.
 * Cleanup resets online state and view IDs after a disconnect or failure. The connection object is
 * disposed by StopHosting or once BallGameModel reports its unsetup done.
 */
using GameFramework.debug;
using Game;
using UnityEngine;
using System;
using System.Collections.Generic;
using Game.Networking;

public class MultiplayerManager : ManagerSingleton<MultiplayerManager>
{
    /// <summary>
    /// Game and Camera are the groups DisableSending switches off; Default (0) is the group the
    /// MultiplayerManagerNV prefab is instantiated in.
    /// </summary>
    public enum Group 
    {
        Default = 0,
        Game,
        Camera
    }

    /// <summary>
    /// Values start at 1000 and travel as an int in the barrier RPC, then are cast back on the
    /// receiver, so both peers must share this numbering.
    /// </summary>
    public enum BarrierId 
    {
        Setup = 1000,
        SetGameViewID,
        SetCameraViewID,
        InitializationTaskIn,
        InitializationTaskOut,
        DestroyTask,
        CreateInstances,
        DestroyInstances,
        ObjectsCreated,
        ActivateNewRunner,
        ResetPlay,
        ResetReady,
        OnPlayReset,
        Unsetup,
        HandleObjectsDestruction
    }

    [SerializeField]
    private ushort _unityPort = 25000;

    [SerializeField]
    private ushort _proxyPort = 27000;

    [SerializeField]
    private MultiplayerManagerNV _multiplayerManagerNVPrefab;

    /// <summary>
    /// One Barrier per id; a null value marks an id whose peer RPC arrived before the local barrier
    /// was created.
    /// </summary>
    protected Dictionary<BarrierId, Barrier> _barriers = new Dictionary<BarrierId, Barrier>();
    /// <summary>
    /// Refreshed at the start of each Update, before barriers are ticked, so it shows the count
    /// from before that frame's removals.
    /// </summary>
    public int BarriersCount = 0;

#region events
    /// <summary>
    /// Each event starts with an empty handler so it can be raised without a null check.
    /// </summary>
    public event Action onServerInitialized = () => { };
    public event Action onConnectedToServer = () => { };
    public event Action onFailedToConnect = () => { };
    public event Action onInviteAccepted = () => { };
    public event Action onPlayerConnected = () => { };
    public event Action onDisconnected = () => { };
    public event Action<BitStream, NetworkMessageInfo> onSerializeNetworkView = (a, b) => { };
#endregion

    #region hax_members
    /// <summary>
    /// Read by Barrier: IsOnlineGame decides whether a barrier waits for the peer; IsConnected
    /// decides whether the RPC is sent and whether waiting goes on.
    /// </summary>
    public static bool IsOnlineGame { get; private set; }
    public static bool IsConnected { get; private set; }
    #endregion

    #region barrier_methods
    /// <summary>
    /// Any existing entry, usually the null placeholder left when the peer's RPC came first, means
    /// the peer is already there, so the new barrier starts ready. Example: the peer reaches Setup
    /// first and its RPC stores null under Setup; when this side calls NewBarrier(Setup, ...), the
    /// barrier is ready and dispatches on the next Update.
    /// </summary>
    public static void NewBarrier(BarrierId id, Action<object> onComplete, object onCompleteData = null)
    {
        Dictionary<BarrierId, Barrier> barriers = ManagerSingleton<MultiplayerManager>.Instance._barriers;
        if (barriers.ContainsKey(id))
        {
            Barrier barrier = new Barrier(id, onComplete, onCompleteData);
            barrier.OnPeerIsReady();
            barriers[id] = barrier;
        }
        else
        {
            barriers[id] = new Barrier(id, onComplete, onCompleteData);
        }
    }

    /// <summary>
    /// Drops the callback; a later peer RPC for this id then leaves a null placeholder.
    /// </summary>
    public void CancelBarrier(BarrierId id)
    {
        _barriers.Remove(id);
    }

    [RPC]
    void RPC_Barrier_OnPeerIsReady(int barrierId)
    {
        // Marks a waiting local barrier ready; otherwise records the peer's arrival as a null
        // placeholder for NewBarrier to find.
        if (_barriers.ContainsKey((BarrierId)barrierId))
        {
            _barriers[(BarrierId)barrierId].OnPeerIsReady();
        }
        else
        {
            _barriers[(BarrierId)barrierId] = null;
        }
    }

    void UpdateBarriers()
    {
        if (_barriers.Count == 0)
        {
            return;
        }
        // Keys are copied because entries are removed inside the loop, which would break
        // enumeration of the dictionary itself.
        List<BarrierId> keys = new List<BarrierId>(_barriers.Keys);
        foreach (BarrierId barrierId in keys)
        {
            Barrier barrier = _barriers[barrierId];
            // Placeholders wait for NewBarrier and never expire here.
            if (barrier == null)
            {
                continue;
            }
            // Completion happens inside barrier.Update below, so a finished barrier is removed on
            // the following frame.
            if (barrier.IsComplete || barrier.HasExpired)
            {
                _barriers.Remove(barrierId);
            }
            else
            {
                barrier.Update();
            }
        }
    }

    /// <summary>
    /// One synchronization point: it calls its callback once the peer is ready or the connection is
    /// gone, or gives up after ExpireDelta seconds.
    /// </summary>
    protected class Barrier
    {
        const float ExpireDelta = 30;//seconds

        public event System.Action<object> Complete;
        public bool IsComplete { get; private set; }
        public bool IsPeerReady { get; private set; }
        public bool HasExpired { get; private set; }
        public BarrierId id;
        public float Time;
        private object _onCompleteData;

        public Barrier(BarrierId id, Action<object> onComplete, object onCompleteData)
        {
            this.Complete += onComplete;
            this._onCompleteData = onCompleteData;
            Time = UnityEngine.Time.time;
            this.id = id;
            // Offline games have no peer to wait for, so the barrier starts ready and dispatches
            // on its first Update.
            this.IsPeerReady = !IsOnlineGame;
            SendRpc();
        }

        public void OnPeerIsReady()
        {
            IsPeerReady = true;
        }

        public void Update()
        {
            if (IsComplete || HasExpired)
            {
                return;
            }

            // Example: created at time 10, at time 40.5 the gap of 30.5 exceeds 30 and the barrier
            // expires; it is removed without calling Complete unless it also dispatches in this
            // same call.
            if (UnityEngine.Time.time - Time > ExpireDelta)
            {
                HasExpired = true;
            }

            // A lost connection releases the waiting side instead of leaving it blocked until
            // expiry.
            if (IsPeerReady || !MultiplayerManager.IsConnected)
            {
                Dispatch();
            }
        }

        protected void Dispatch()
        {
            this.Complete(_onCompleteData);
            // Marked after the callback so later Updates return early and UpdateBarriers removes
            // it.
            IsComplete = true;
        }

        protected void SendRpc()
        {
            if (IsOnlineGame && MultiplayerManager.IsConnected)
            {
                // Sent to all other peers on the manager's network view, whose ID comes from the
                // network-instantiated MultiplayerManagerNV.
                MultiplayerManager.Instance.networkView.RPC("RPC_Barrier_OnPeerIsReady", RPCMode.Others, (int)id);
            }
        }
    }
    #endregion

    #region MonoBehavior methods
    protected override void Awake()
    {
        base.Awake();
        // Keeps the manager, its barriers and connections alive across scene loads.
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        Game.Core.Initialize();
        Game.Core.OnInviteAccepted += OnInviteAccepted;
    }

    private void Update()
    {
        BarriersCount = _barriers.Count;
        UpdateBarriers();
        Game.Core.Update();
        // Only one connection is ticked; the host takes precedence if both are set.
        if (HostConnection != null)
        {
            HostConnection.Update();
        }
        else if (GuestConnection != null)
        {
            GuestConnection.Update();
        }
    }
    #endregion

    #region hosting
    private Server HostConnection { get; set; }
    private Client GuestConnection { get; set; }

    public void HostFriendlyMatch(uint userIndex)
    {
        Log.Network("HostFriendlyMatch user: " + userIndex);
        Host(userIndex, false);
    }

    public void HostRankedMatch(uint userIndex)
    {
        Log.Network("HostRankedMatch user: " + userIndex);
        Host(userIndex, true);
    }

    void Host(uint userIndex, bool ranked)
    {
        UnityEngine.Debug.Log("Host userIndex: " + userIndex + " ranked: " + ranked);
        // Asking to host while a server exists does nothing.
        if (HostConnection != null)
        {
            return;
        }
        HostConnection = new Server();
        // Server.Init stores the ports and starts a Unity server for one connection on _unityPort.
        HostConnection.Init(_unityPort, _proxyPort, userIndex, ranked, 50L);
        if (ManagerSingleton<BallGameModel>.IsValid())
        {
            // When BallGameModel finishes its unsetup, OnUnsetupCompleted disposes the connection
            // and unsubscribes itself.
            ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted += OnUnsetupCompleted;
        }
    }

    public void StopHosting()
    {
        if (HostConnection == null)
        {
            return;
        }
        // Network state is reset before the connection object is disposed.
        Cleanup();
        DestroyConnection();
        if (ManagerSingleton<BallGameModel>.IsValid())
        {
            ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted += OnUnsetupCompleted;
        }
    }
    #endregion

    #region NetworkMessageInfo methods
    /// <summary>
    /// Called by Unity on the host once the server is up; from here on, new barriers wait for the
    /// peer.
    /// </summary>
    void OnServerInitialized()
    {
        Log.Network("OnServerInitialized");
        IsOnlineGame = true;
        onServerInitialized();
    }

    void OnInviteAccepted()
    {
        onInviteAccepted();
    }

    /// <summary>
    /// Host side: a guest joined. The NV prefab is network-instantiated in group 0 so that the
    /// manager views on both peers take the same view ID for RPCs.
    /// </summary>
    void OnPlayerConnected(NetworkPlayer player)
    {
        Log.Network("Player connected from " + player.ipAddress + ":" + player.port);
        IsConnected = true;
        DisableSending();
        Network.Instantiate(_multiplayerManagerNVPrefab, Vector3.zero, Quaternion.identity, 0);
        HostConnection.Start();

        onPlayerConnected();
    }

    /// <summary>
    /// Host side: the guest left; the Server object stays until StopHosting or unsetup disposes it.
    /// </summary>
    void OnPlayerDisconnected(NetworkPlayer player)
    {
        Log.Network("OnPlayerDisconnected " + this);

        IsConnected = false;
        DisableSending();
        HostConnection.End();
        onDisconnected();
        Cleanup();
    }

    void OnConnectedToServer()
    {
        Log.Network("OnConnectedToServer " + this);
        // The guest side gets no OnServerInitialized, so both flags are set here.
        IsOnlineGame = true;
        IsConnected = true;
        DisableSending();
        GuestConnection.Start();
        onConnectedToServer();
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        Log.Network("OnDisconnectedFromServer " + this);

        IsConnected = false;
        DisableSending();
        onDisconnected();
        Cleanup();
    }

    /// <summary>
    /// The attempt failed before any connection; Cleanup still resets flags and view IDs.
    /// </summary>
    void OnFailedToConnect(NetworkConnectionError e)
    {
        Log.Network("OnFailedToConnect " + this);

        onFailedToConnect();
        Cleanup();
    }

    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        onSerializeNetworkView(stream, info);
    }
    #endregion

    public NetworkInput NetworkInput { get; private set; }

    public void OnInstantiateNetworkInput(NetworkInput networkInput)
    {
        this.NetworkInput = networkInput;
    }

    public void DetachNetworkInput(NetworkInput networkInput)
    {
        // Clears only when the given input is the current one, so detaching an older input leaves
        // a newer one in place.
        if (networkInput == this.NetworkInput)
        {
            this.NetworkInput = null;
        }
    }

    #region debug
    [DebugMenuInvoke("Join")]
    void DebugMenuJoin()
    {
    }

    [DebugMenuInvoke("Host")]
    void DebugMenuHost()
    {
    }
    #endregion

    #region rpc
    [RPC]
    void RPC_SetNetworkViewIDs(NetworkViewID gameViewID, NetworkViewID cameraViewID)
    {
        if (ManagerSingleton<BallGameModel>.IsValid())
        {
            ManagerSingleton<BallGameModel>.Instance.SetNetworkViewID(gameViewID);
        }

        if (ManagerSingleton<CameraManager>.IsValid())
        {
            ManagerSingleton<CameraManager>.Instance.SetNetworkViewID(cameraViewID);
        }
    }

    [RPC]
    void RPC_SetCameraNetworkViewID(NetworkViewID cameraViewID)
    {
        if (ManagerSingleton<CameraManager>.IsValid())
        {
            ManagerSingleton<CameraManager>.Instance.SetNetworkViewID(cameraViewID);
        }
    }
    #endregion

    #region cleanup
    void DisableSending()
    {
        // Only the Game and Camera groups are switched off; Default is left as it is.
        Network.SetSendingEnabled((int)Group.Game, false);
        Network.SetSendingEnabled((int)Group.Camera, false);
    }

    /// <summary>
    /// Shared by the disconnect and failure paths; it leaves the connection objects to
    /// DestroyConnection.
    /// </summary>
    void Cleanup()
    {
        DisableSending();
        IsOnlineGame = false;
        IsConnected = false;
        
        // Only the locally owned input object is destroyed.
        if (null != NetworkInput && NetworkInput.networkView.isMine)
        {
            Destroy(NetworkInput.gameObject);
        }

        if (ManagerSingleton<BallGameModel>.IsValid())
        {
            ManagerSingleton<BallGameModel>.Instance.SetNetworkViewID(NetworkViewID.unassigned);
        }

        if (ManagerSingleton<CameraManager>.IsValid())
        {
            ManagerSingleton<CameraManager>.Instance.SetNetworkViewID(NetworkViewID.unassigned);
        }

        // The manager's view no longer matches the peer's until a new MultiplayerManagerNV sets
        // its ID again.
        networkView.viewID = NetworkViewID.unassigned;
    }

    /// <summary>
    /// Runs once: it disposes the connections, then removes itself from the event.
    /// </summary>
    private void OnUnsetupCompleted()
    {
        DestroyConnection();

        if (ManagerSingleton<BallGameModel>.IsValid())
        {
            ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted -= OnUnsetupCompleted;
        }
    }

    /// <summary>
    /// Either connection may be null; only those that are set get disposed and cleared.
    /// </summary>
    private void DestroyConnection()
    {
        if (HostConnection != null)
        {
            HostConnection.Dispose();
            HostConnection = null;
        }

        if (GuestConnection != null)
        {
            GuestConnection.Dispose();
            GuestConnection = null;
        }
    }
    #endregion

}
