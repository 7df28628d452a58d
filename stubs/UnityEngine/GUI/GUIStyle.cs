// Stand-in for Unity's GUIStyle (UnityEngine): font settings of a GUI control and the size its content takes.
namespace UnityEngine
{
	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public bool wordWrap;
		public TextAnchor alignment;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			wordWrap = other.wordWrap;
			alignment = other.alignment;
		}

		// No glyph metrics here: each character is 0.6 of the font size wide, each line 1.2 of it high.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			string[] lines = (content != null && content.text != null ? content.text : "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			return new Vector2(Mathf.Ceil(longest * size * 0.6f), Mathf.Ceil(lines.Length * size * 1.2f));
		}
	}
}
