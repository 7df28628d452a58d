/*
 * Holds a uniform's id, font and three label keys, serialized through Unity; the label properties
 * turn each key into a CYVERAUniformLabelInfo by asking the SimulationDataManager singleton on
 * every read, so that manager must be reachable whenever a label is read.
 */
using UnityEngine;

namespace Game {
	/// <summary> Class for holding uniform text info. </summary>
	[System.Serializable]
	public class CYVERAUniformTextInfo {
		[SerializeField]
		private eUniform _id;
		[SerializeField]
		private eUniformFont _font;
		[SerializeField]
		private string _nameLabelKey;
		[SerializeField]
		private string _numberLabelKey;
		[SerializeField]
		private string _frontNumberLabelKey;

		/// <summary>
		/// The back number key is stored in _numberLabelKey and the front number key in
		/// _frontNumberLabelKey; keys are kept as given, with no lookup until a label is read.
		/// </summary>
		public CYVERAUniformTextInfo(eUniform id, eUniformFont font, string nameKey, string backNumberName, string frontNumberName) {
			Id = id;
			Font = font;
			_nameLabelKey = nameKey;
			_numberLabelKey = backNumberName;
			_frontNumberLabelKey = frontNumberName;
		}

		public eUniform Id {
			get {
				return _id;
			}

			private set {
				_id = value;
			}
		}

		public eUniformFont Font {
			get {
				return _font;
			}

			private set {
				_font = value;
			}
		}

		public CYVERAUniformLabelInfo NameLabel {
			get {
				return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformLabelInfo(_nameLabelKey);
			}
		}

		public CYVERAUniformLabelInfo BackNumberLabel {
			get {
				return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformLabelInfo(_numberLabelKey);
			}
		}

		public CYVERAUniformLabelInfo FrontNumberLabel {
			get {
				return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformLabelInfo(_frontNumberLabelKey);
			}
		}
	}
}
