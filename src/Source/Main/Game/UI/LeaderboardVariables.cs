/*
 * Holds the leaderboard screen's parts as set in the Unity inspector: the header and column
 * labels, the renderer of the main user's own row, the container and prefab of the board rows, and
 * the spacing between rows. Each one is exposed through a read-only property. LeaderboardView
 * reads this component from its UI object in ResolveAssets, writes the localized titles into the
 * labels, and places the row copies it makes under the container.
 */
using UnityEngine;

namespace Game
{
	public class LeaderboardVariables : MonoBehaviour
	{
		/*
		 * Variables
		 */

		[SerializeField] private UILabel					_screenTitle;
		[SerializeField] private UILabel					_filterTypeLabel;
		[SerializeField] private UILabel					_sortingStatLabel;
		[SerializeField] private UILabel					_rankTitle;
		[SerializeField] private UILabel					_gamertagTitle;
		[SerializeField] private UILabel[]					_statTitles;			//!One per LeaderboardView.eSortingStats, in its order.
		[SerializeField] private UILabel					_youTag;
		[SerializeField] private LeaderboardRenderer		_currentPlayerRenderer;
		[SerializeField] private GameObject					_menuContainer;
		[SerializeField] private GameObject					_leaderboardRenderer;	//!The prefab of a row.
		/// <summary>
		/// Offset of each row from the previous one: row i sits at this value times i, so (0, -40,
		/// 0) puts row 3 at (0, -120, 0).
		/// </summary>
		[SerializeField] private Vector3					_deltaBetweenRows;

		//----- Properties -----
		public UILabel ScreenTitle
		{
			get { return _screenTitle; }
		}

		public UILabel FilterTypeLabel
		{
			get { return _filterTypeLabel; }
		}

		public UILabel SortingStatLabel
		{
			get { return _sortingStatLabel; }
		}

		public UILabel RankTitle
		{
			get { return _rankTitle; }
		}

		public UILabel GamertagTitle
		{
			get { return _gamertagTitle; }
		}

		public UILabel[] StatTitles
		{
			get { return _statTitles; }
		}

		public UILabel YouTag
		{
			get { return _youTag; }
		}

		public LeaderboardRenderer CurrentPlayerRenderer
		{
			get { return _currentPlayerRenderer; }
		}

		public GameObject MenuContainer
		{
			get { return _menuContainer; }
		}

		public GameObject LeaderboardRendererPrefab
		{
			get { return _leaderboardRenderer; }
		}

		public Vector3 DeltaBetweenRows
		{
			get { return _deltaBetweenRows; }
		}
	}
}
