// Stand-in for Unity's WaitForEndOfFrame (UnityEngine): resumes a coroutine at the end of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
