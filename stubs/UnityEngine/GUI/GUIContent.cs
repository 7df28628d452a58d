// Stand-in for Unity's GUIContent (UnityEngine): the text, image and tooltip of an immediate-mode GUI control.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}

		public static GUIContent none
		{
			get { return new GUIContent(""); }
		}
	}
}
