using UnityEngine;

namespace GameFramework
{
	/// <summary>
	/// Holds a reference to a material assigned in the inspector.
	/// </summary>
	public class MaterialRef : MonoBehaviour
	{
		[SerializeField]
		private Material _material;

		/// <summary>
		/// Read-only, so the material can only be assigned through the inspector.
		/// </summary>
		public Material Material
		{
			get { return _material; }
		}
	}
}
