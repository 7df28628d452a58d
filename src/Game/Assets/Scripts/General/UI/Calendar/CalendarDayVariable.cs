/*
 * Exposes, read only, the serialized parts of one calendar day cell: its background, its empty-day
 * and game-day sections and its day number, plus an unselected and a selected layout, each with
 * its own status, team and result badge objects. Every field starts null and stays so until
 * assigned in the inspector, so reading an unassigned property gives null.
 */
namespace Game
{
	using UnityEngine;

	public class CalendarDayVariable : MonoBehaviour
	{
		#region VARIABLES: private members

		/// <summary>
		/// Header only groups fields in the inspector; serialized data is keyed by field name, so
		/// renaming a field loses its assigned reference.
		/// </summary>
		[Header("Day")]
		[SerializeField] private UISprite _gameDayBackground = null;
		[SerializeField] private GameObject _emptyDaySection = null;
		[SerializeField] private GameObject _gameDaySection = null;
		[SerializeField] private UILabel _dayNumber = null;

		[Header("Unselected Layout")]
		[SerializeField] private GameObject _unselectedLayout = null;
		[SerializeField] private UISprite _unselectedStatusIcon = null;
		[SerializeField] private UILabel _unselectedGameStatus = null;
		[SerializeField] private UILabel _unselectedTeamInitial = null;
		[SerializeField] private GameObject _unselectedBadgeWin = null;
		[SerializeField] private GameObject _unselectedBadgeLose = null;

		[Header("Selected Layout")]
		[SerializeField] private GameObject _selectedLayout = null;
		[SerializeField] private UISprite _selectedTeamIcon = null;
		[SerializeField] private UILabel _selectedGameStatus = null;
		[SerializeField] private UILabel _selectedGameInfo = null;
		[SerializeField] private GameObject _selectedBadgeUnplayed = null;
		[SerializeField] private GameObject _selectedBadgeWin = null;
		[SerializeField] private GameObject _selectedBadgeLose = null;

		#endregion
		#region PROPERTIES: Readonly

		/// <summary>
		/// Getters only, so callers can change what the referenced objects show but cannot replace
		/// the references.
		/// </summary>
		public UISprite GameDayBackground
		{
			get { return _gameDayBackground; }
		}

		public GameObject EmptyDaySection
		{
			get { return _emptyDaySection; }
		}

		public GameObject GameDaySection
		{
			get { return _gameDaySection; }
		}

		public UILabel DayNumber
		{
			get { return _dayNumber; }
		}

		public GameObject UnselectedLayout
		{
			get { return _unselectedLayout; }
		}

		public UISprite UnselectedStatusIcon
		{
			get { return _unselectedStatusIcon; }
		}

		public UILabel UnselectedGameStatus
		{
			get { return _unselectedGameStatus; }
		}

		public UILabel UnselectedTeamInitial
		{
			get { return _unselectedTeamInitial; }
		}

		public GameObject UnselectedBadgeWin
		{
			get { return _unselectedBadgeWin; }
		}

		public GameObject UnselectedBadgeLose
		{
			get { return _unselectedBadgeLose; }
		}

		public GameObject SelectedLayout
		{
			get { return _selectedLayout; }
		}

		public UISprite SelectedTeamIcon
		{
			get { return _selectedTeamIcon; }
		}

		public UILabel SelectedGameStatus
		{
			get { return _selectedGameStatus; }
		}

		public UILabel SelectedGameInfo
		{
			get { return _selectedGameInfo; }
		}

		public GameObject SelectedBadgeUnplayed
		{
			get { return _selectedBadgeUnplayed; }
		}

		public GameObject SelectedBadgeWin
		{
			get { return _selectedBadgeWin; }
		}

		public GameObject SelectedBadgeLose
		{
			get { return _selectedBadgeLose; }
		}

		#endregion
	}
}
