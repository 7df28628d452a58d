// Stand-in for Unity's Mesh (UnityEngine): only its local bounds are kept (no geometry is loaded).
namespace UnityEngine
{
	public class Mesh : Object
	{
		/// <summary>
		/// A new mesh here has unit-size bounds, unlike Unity, where a new empty mesh has zero-size
		/// bounds.
		/// </summary>
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
	}
}
