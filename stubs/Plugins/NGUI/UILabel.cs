// Stands in for NGUI's UILabel: a widget showing a text in a bitmap or TrueType font.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	[SerializeField] protected Font mTrueTypeFont;
	[SerializeField] protected Object mFont;

	public string text
	{
		get { return mText; }
		set { mText = string.IsNullOrEmpty(value) ? "" : value; }
	}

	/// <summary>The font in use, whichever kind it is: the bitmap font if set, else the TrueType font.</summary>
	public Object ambigiousFont
	{
		get { return (mFont != null) ? mFont : mTrueTypeFont; }
		set
		{
			Font ttf = value as Font;
			if (ttf != null)
			{
				mTrueTypeFont = ttf;
				mFont = null;
			}
			else
			{
				mFont = value;
				mTrueTypeFont = null;
			}
		}
	}
}
