// Stand-in for Unity's CameraClearFlags (UnityEngine): what a camera clears before drawing.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}
}
