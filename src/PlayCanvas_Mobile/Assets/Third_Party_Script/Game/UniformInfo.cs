/*
 * Holds a uniform's texture, text info, colors and team info for display.
 */
using UnityEngine;

namespace Game
{
	public class UniformInfo
	{
		public UnityEngine.Texture2D FullBodyTexture
		{
			get;
			set;
		}

		public eUniform Id
		{
			get;
			set;
		}

		public CYVERAUniformTextInfo TextInfo
		{
			get;
			set;
		}

		public Color TeamColor
		{
			get;
			set;
		}
		public Color BattingGloveColor
		{
			get;
			set;
		}
		public Color BattingHelmetColor
		{
			get;
			set;
		}
		public CYVERATeamInfo TeamInfo
		{
			get;
			set;
		}

		/// <summary>
		/// Only the texture and text references are cleared; Id, the colors and TeamInfo keep their
		/// values.
		/// </summary>
		public void Clear()
		{
			FullBodyTexture = null;
			TextInfo = null;
		}
	}
}
