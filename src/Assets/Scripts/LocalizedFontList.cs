using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	// List of fonts compatible with each language. When a font file doesn't include a specific glyph
	// we can specify an alternative font file.
	public class LocalizedFontList : MonoBehaviour
	{
		/// <summary>
		/// Returns the input unchanged unless it is a Font with a mapping. Fonts match by name, and
		/// the first matching entry wins.
		/// </summary>
		public UnityEngine.Object Get(UnityEngine.Object font)
		{
			UnityEngine.Object localizedFont = font;

			Font ttf = font as Font;
			if (ttf != null) {
				LocalizedFont localizedFontMapping = _fonts.Find(delegate(LocalizedFont lf) {
					return lf.sourceFont.name == ttf.name;
				} );
				if (localizedFontMapping != null) {
					localizedFont = localizedFontMapping.destinationFont;
				}
			}

			return localizedFont;
		}

		[SerializeField] private List<LocalizedFont> _fonts;
	}
}
