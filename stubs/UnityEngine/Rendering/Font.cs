// Stand-in for Unity's Font (UnityEngine): a font asset (its name; no glyphs).
namespace UnityEngine
{
	public class Font : Object
	{
		public Material material { get; set; }
		public string[] fontNames { get; set; } = new string[0];

		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}
}
