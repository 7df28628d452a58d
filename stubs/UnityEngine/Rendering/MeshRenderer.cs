// Stand-in for Unity's MeshRenderer (UnityEngine): draws the mesh of the MeshFilter (see Renderer).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
