// Stand-in for Unity's WaitForFixedUpdate (UnityEngine): resumes a coroutine after the next FixedUpdate step.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
