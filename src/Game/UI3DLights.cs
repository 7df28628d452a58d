using UnityEngine;

namespace Game
{
	/// <summary>
	/// The lights of the UI root's 3D scene: the directional light of the default view and the spot light of the 3D UI view.
	/// </summary>
	public class UI3DLights : MonoBehaviour
	{
		[SerializeField]
		private GameObject _directionalLight;

		[SerializeField]
		private GameObject _spotLight;

		/// <summary>
		/// The getters return the scene objects as assigned in the inspector.
		/// </summary>
		public GameObject DirectionalLight
		{
			get { return _directionalLight; }
		}

		public GameObject SpotLight
		{
			get { return _spotLight; }
		}
	}
}
