// Stand-in for Unity's AnimatorCullingMode (UnityEngine): when an off-screen Animator still updates.
namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
		CullUpdateTransforms = 1,
		CullCompletely = 2,
	}
}
