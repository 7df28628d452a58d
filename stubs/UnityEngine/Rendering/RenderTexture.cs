// Stand-in for Unity's RenderTexture (UnityEngine): a render target of a given size (nothing is drawn into it).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public int depth { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			base.width = width;
			base.height = height;
			this.depth = depth;
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}
}
