using UnityEngine;

namespace Game {
	/// <summary> The stats of a player. </summary>
	[System.Serializable]
	public class PlayerData {
		/// <summary>
		/// The serialized fields are filled from data and only exposed through getters. Nothing in
		/// this class changes them after load. The stats auto-properties below are not serialized
		/// by Unity, so they stay null until assigned at runtime.
		/// </summary>
		[SerializeField]
		private int _id;
		[SerializeField]
		private string _firstName;
		[SerializeField]
		private string _lastName;
		[SerializeField]
		private int _number;
		[SerializeField]
		private eHandedness _batSide;
		[SerializeField]
		private eHandedness _throwSide;
		[SerializeField]
		private eRBITeamPosition _naturalPosition;
		[SerializeField]
		private eBodyType _bodyType;
		[SerializeField]
		private eFacialHairType _facialHairType;
		[SerializeField]
		private eHairColor _hairColor;
		[SerializeField]
		private eHairType _hairType;
		[SerializeField]
		private eSkinTone _skinTone;
		[SerializeField]
		private bool _isAlumni;

		/// <summary> The batting stats of that player. </summary>
		public BattingStats BattingStats { get; set; }

		/// <summary> The pitching stats of that player. </summary>
		public PitchingStats PitchingStats { get; set; }

		/// <summary> The fielding stats of that player. </summary>
		public FieldingStats FieldingStats { get; set; }

		/// <summary> The batting stats displayed of that player. </summary>
		public DisplayedBattingStats DisplayedBattingStats { get; set; }

		/// <summary> The pitching stats displayed of that player. </summary>
		public DisplayedPitchingStats DisplayedPitchingStats { get; set; }

		/// <summary> Id of the player. </summary>
		public int Id {
			get {
				return _id;
			}
		}

		/// <summary> First name of the player. </summary>
		public string FirstName {
			get {
				return _firstName;
			}
		}

		/// <summary> Last name of the player. </summary>
		public string LastName {
			get {
				return _lastName;
			}
		}

		/// <summary> The player number. </summary>
		public int Number {
			get {
				return _number;
			}
		}

		/// <summary> The right/left handedness of the batter. </summary>
		public eHandedness BatSide {
			get {
				return _batSide;
			}
		}

		/// <summary> The right/left handedness to throw the ball. </summary>
		public eHandedness ThrowSide {
			get {
				return _throwSide;
			}
		}

		/// <summary> The preferred field position RBI team position. </summary>
		public eRBITeamPosition NaturalPosition {
			// One eRBITeamPosition value. RBITeam.PlayerList uses the same enum as a list index.
			get {
				return _naturalPosition;
			}
		}

		/// <summary> Type of body. </summary>
		public eBodyType BodyType {
			get {
				return _bodyType;
			}
		}

		/// <summary> Type of facial hair. </summary>
		public eFacialHairType FacialHairType {
			get {
				return _facialHairType;
			}
		}

		/// <summary> Color of hair. </summary>
		public eHairColor HairColor {
			get {
				return _hairColor;
			}
		}

		/// <summary> Type of hair. </summary>
		public eHairType HairType {
			get {
				return _hairType;
			}
		}

		/// <summary> Tone of skin. </summary>
		public eSkinTone SkinTone {
			get {
				return _skinTone;
			}
		}

		/// <summary> True if the person is an Alumni player. </summary>
		public bool IsAlumni {
			get {
				return _isAlumni;
			}
		}
	}
}
