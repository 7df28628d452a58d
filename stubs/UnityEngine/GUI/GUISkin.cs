// Stand-in for Unity's GUISkin (UnityEngine): the styles of the immediate-mode GUI.
namespace UnityEngine
{
	public class GUISkin : Object
	{
		public Font font { get; set; }
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
	}
}
