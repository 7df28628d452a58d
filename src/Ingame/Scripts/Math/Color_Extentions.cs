/*
 * Builds Colors from 0–255 channel values or a packed 0xRRGGBB integer.
 */
using UnityEngine;

namespace GameFramework.Math {
	// Static color extention methods
	public static class ColorExt {

		public static Color Create(int r, int g, int b) { return new Color(r / 255.0f, g / 255.0f, b / 255.0f); }
		/// <summary>
		/// Example: 0xFF8000 gives 255, 128, 0, so about (1, 0.5, 0) with alpha 1.
		/// </summary>
		public static Color Create(uint hex) { return Create((int) ((hex & 0xFF0000) >> 16), (int) ((hex & 0x00FF00) >> 8), (int) (hex & 0x0000FF)); }

	}
}
