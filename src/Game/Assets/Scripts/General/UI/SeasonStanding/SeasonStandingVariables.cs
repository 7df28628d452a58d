/*
 * Holds the inspector-assigned labels and row objects of the season standings screen and exposes
 * each one through a read-only property. The standings view finds this component on its UI object,
 * writes the localized headers and legend into it, and then writes each division's title and the
 * team rows when standings are set.
 */
namespace Game
{
	using UnityEngine;

	public class SeasonStandingVariables : MonoBehaviour
	{
		#region VARIABLES: private members

		[Header("Header References")]
		[SerializeField] private UILabel _screenTitle = null;
		[SerializeField] private UILabel _leagueLabel = null;

		[Header("Columns")]
		[SerializeField] private UILabel _winHeader = null;
		[SerializeField] private UILabel _loseHeader = null;
		[SerializeField] private UILabel _pctHeader = null;
		[SerializeField] private UILabel _gbHeader = null;
		[SerializeField] private UILabel _wcgbHeader = null;
		[SerializeField] private UILabel _l10Header = null;
		[SerializeField] private UILabel _streakHeader = null;

		[Header("Divisions")]
		// East, Central, West
		[SerializeField] private UILabel[] _divisionLabels = null;
		// The rows of the teams, five by division in the order of the divisions: each holds the labels
		// Clinch, TeamName, Wins, Losses, Pct, GB, WCGB, L10 and Streak.
		[SerializeField] private GameObject[] _teamRows = null;

		[Header("Legend")]
		[SerializeField] private UILabel _legendDivisionClinch = null;
		[SerializeField] private UILabel _legendPlayoffClinch = null;
		[SerializeField] private UILabel _legendWildCard = null;

		#endregion
		#region PROPERTIES: Readonly

		public UILabel ScreenTitle
		{
			get { return _screenTitle; }
		}

		public UILabel LeagueLabel
		{
			get { return _leagueLabel; }
		}

		public UILabel WinHeader
		{
			get { return _winHeader; }
		}

		public UILabel LoseHeader
		{
			get { return _loseHeader; }
		}

		public UILabel PctHeader
		{
			get { return _pctHeader; }
		}

		public UILabel GBHeader
		{
			get { return _gbHeader; }
		}

		public UILabel WCGBHeader
		{
			get { return _wcgbHeader; }
		}

		public UILabel L10Header
		{
			get { return _l10Header; }
		}

		public UILabel StreakHeader
		{
			get { return _streakHeader; }
		}

		public UILabel[] DivisionLabels
		{
			get { return _divisionLabels; }
		}

		/// <summary>
		/// Returns the array itself rather than a copy, so writes through it reach the serialized
		/// rows.
		/// </summary>
		public GameObject[] TeamRows
		{
			get { return _teamRows; }
		}

		public UILabel LegendDivisionClinch
		{
			get { return _legendDivisionClinch; }
		}

		public UILabel LegendPlayoffClinch
		{
			get { return _legendPlayoffClinch; }
		}

		public UILabel LegendWildCard
		{
			get { return _legendWildCard; }
		}

		#endregion
	}
}
