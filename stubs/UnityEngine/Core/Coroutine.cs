// Stand-in for Unity's Coroutine (UnityEngine): a running coroutine, its nested enumerators and what it waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			None,
			NextFrame,
			Seconds,
			EndOfFrame,
			FixedUpdate,
			Coroutine,
			AsyncOperation
		}

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal Wait m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal object m_WaitObject;
		internal bool m_Done;

		internal Coroutine()
		{
		}
	}
}
