namespace Game
{
	using UnityEngine;

	/// <summary>
	/// Colors of the calendar's days: the background of a road game and of a day without a game, and the status text
	/// of a played and of an unplayed game. A home game takes the color of the user's team.
	/// </summary>
	public class CalendarConstantValues : ScriptableObject
	{
		#region VARIABLES: private members

		[SerializeField] private Color _awayBackgroundColor = Color.gray;
		[SerializeField] private Color _noGameBackgroundColor = Color.white;
		[SerializeField] private Color _statusTextColorIfPlayed = Color.white;
		[SerializeField] private Color _statusTextColorIfUnplayed = Color.black;

		#endregion
		#region PROPERTIES: Readonly

		public Color AwayBackgroundColor
		{
			get { return _awayBackgroundColor; }
		}

		public Color NoGameBackgroundColor
		{
			get { return _noGameBackgroundColor; }
		}

		public Color StatusTextColorIfPlayed
		{
			get { return _statusTextColorIfPlayed; }
		}

		public Color StatusTextColorIfUnplayed
		{
			get { return _statusTextColorIfUnplayed; }
		}

		#endregion
	}
}
