// Stand-in for Unity's AnimatorStateInfo (UnityEngine): a snapshot of an Animator state (hashes, time, length).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_FullPathHash;
		internal int m_ShortNameHash;
		internal int m_TagHash;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal float m_Speed;
		internal bool m_Loop;

		public int fullPathHash { get { return m_FullPathHash; } }
		public int nameHash { get { return m_FullPathHash; } }
		public int shortNameHash { get { return m_ShortNameHash; } }
		public int tagHash { get { return m_TagHash; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public bool loop { get { return m_Loop; } }

		// True for the state's short name or its full path ("Layer.State").
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_FullPathHash || hash == m_ShortNameHash;
		}

		public bool IsTag(string tag)
		{
			return Animator.StringToHash(tag) == m_TagHash;
		}
	}
}
