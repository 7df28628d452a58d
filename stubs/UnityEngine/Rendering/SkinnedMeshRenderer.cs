// Stand-in for Unity's SkinnedMeshRenderer (UnityEngine): a renderer with its own mesh, bones and local bounds.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get; set; }

		internal override Bounds LocalBounds
		{
			get { return localBounds.size != Vector3.zero || sharedMesh == null ? localBounds : sharedMesh.bounds; }
		}
	}
}
