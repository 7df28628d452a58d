// Stand-in for Unity's RPC attribute (UnityEngine): marks a method callable through NetworkView.RPC.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}
}
