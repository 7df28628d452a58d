// Stand-in for Unity's SerializeField (UnityEngine): marks a private field as serialized (the asset loader reads it).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
