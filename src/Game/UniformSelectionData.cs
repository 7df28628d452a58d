using UnityEngine;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// A uniform a team can wear, as the uniform menus list it: its index in the team's uniforms, the uniform, its text,
	// its picture and whether it is locked.
	// </summary>
	// -----------------------------------------------------------------------
	public class UniformSelectionData
	{
		public UniformSelectionData()
		{
			// None marks an entry that has not been given a uniform yet.
			Uniform = eUniform.None;
		}

		/// <summary>
		/// The index in the team's uniforms, not the eUniform value.
		/// </summary>
		public int Id { get; set; }

		public eUniform Uniform { get; set; }

		public string Label { get; set; }

		public Texture2D UniformTexture2D { get; set; }

		public bool IsLocked { get; set; }
	}
}
