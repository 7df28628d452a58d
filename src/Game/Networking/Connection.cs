/*
 * Base for the host and guest connections: holds the game and proxy ports set by Init, and offers
 * virtual lifecycle hooks, empty by default, that MultiplayerManager calls.
 */
using UnityEngine;
using System;

namespace Game.Networking
{
    public abstract class Connection : IDisposable
    {
        public ushort UnityPort { get; protected set; }
        public ushort ProxyPort { get; protected set; }

        protected Connection()
        {
        }

        public void Init(ushort unityPort, ushort proxyPort)
        {
            UnityPort = unityPort;
            ProxyPort = proxyPort;
        }

        public virtual void Dispose() { }
        public virtual void Update() { }
        public virtual void Start() { }
        public virtual void End() { }
    }
}
