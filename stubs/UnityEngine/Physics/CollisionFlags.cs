// Stand-in for Unity's CollisionFlags (UnityEngine): where a CharacterController touched something during Move.
using System;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4,
	}
}
