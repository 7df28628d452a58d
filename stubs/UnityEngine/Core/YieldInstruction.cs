// Stand-in for Unity's YieldInstruction (UnityEngine): base of the things a coroutine may yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
