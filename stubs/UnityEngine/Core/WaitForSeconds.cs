// Stand-in for Unity's WaitForSeconds (UnityEngine): resumes a coroutine once Time.time has advanced by the given seconds.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}
}
