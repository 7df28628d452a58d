// Stand-in for Unity's legacy NetworkView (UnityEngine): a view id, a group and RPCs. With no other peer, an RPC
// runs the [RPC] methods of this object's scripts locally for All/AllBuffered (and for Server on the server).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID { get; set; }
		public int group { get; set; }
		public Component observed { get; set; }
		public NetworkStateSynchronization stateSynchronization { get; set; } = NetworkStateSynchronization.ReliableDeltaCompressed;

		public bool isMine
		{
			get { return viewID.isMine; }
		}

		public NetworkPlayer owner
		{
			get { return viewID.owner; }
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			// With no peers, Others and OthersBuffered are dropped and buffered calls are never
			// stored. Unity sends these to connected peers and replays buffered ones to later
			// joiners.
			bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
			if (local)
				InvokeLocal(name, args ?? new object[0]);
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (target == Network.player)
				InvokeLocal(name, args ?? new object[0]);
		}

		// Calls every [RPC] method of that name on this object's scripts; a trailing NetworkMessageInfo parameter gets
		// the message info.
		private void InvokeLocal(string name, object[] args)
		{
			bool found = false;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				MethodInfo method = FindRPC(behaviour.GetType(), name, args.Length);
				if (method == null)
					continue;
				found = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] callArgs = new object[parameters.Length];
				Array.Copy(args, callArgs, args.Length);
				if (parameters.Length == args.Length + 1)
				{
					NetworkMessageInfo info = new NetworkMessageInfo();
					info.m_Sender = Network.player;
					info.m_TimeStamp = Network.time;
					info.m_View = this;
					callArgs[args.Length] = info;
				}
				try
				{
					method.Invoke(behaviour, callArgs);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
			}
			if (!found)
				Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
		}

		private static MethodInfo FindRPC(Type type, string name, int argCount)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.GetCustomAttributes(typeof(RPC), true).Length == 0)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == argCount || (ps.Length == argCount + 1 && ps[argCount].ParameterType == typeof(NetworkMessageInfo)))
						return m;
				}
			}
			return null;
		}
	}
}
