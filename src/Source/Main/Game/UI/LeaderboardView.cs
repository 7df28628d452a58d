/*
 * Builds the leaderboard screen from the parts in LeaderboardVariables, which ResolveAssets
 * fetches and fills with the fixed titles. SetCurrentPlayerData should come before
 * SetLeaderboardMenu, because the menu finds the user's row by comparing gamertags with the stored
 * player data. SetLeaderboardMenu destroys the old rows and makes one row copy per entry. It keeps
 * a map from row to entry and a one-column focus group. Row selection reports the row's data
 * through OnItemSelected, while the bumpers and Action1 only dispatch events, leaving the filter
 * and sort changes to whoever handles them.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game
{
	// The leaderboard screen: the rows of the board of the sorting stat, the main user's own row, the filter shown
	// (top performers, the user's score and the rows around it, friends) and the stat the rows are sorted by.
	// Up/down goes through the rows, the bumpers change the filter, Action1 sorts by the stat chosen with left/right.
	public class LeaderboardView : UIScreenView
	{
		public enum eFilterType
		{
			TopPerformers,
			AroundYou,
			Friends
		}

		// The columns of the stats, in the order of the leaderboards' boards (LeaderboardData.eBoardId).
		public enum eSortingStats
		{
			StatW,
			StatPct,
			StatHr,
			StatR,
			StatSb,
			StatAvg,
			StatEra,
			StatSo
		}

		/// <summary>
		/// Set in ResolveAssets and nulled in Destroy; every label setter below needs ResolveAssets
		/// to have run first.
		/// </summary>
		private LeaderboardVariables _menuVariables;

		/// <summary>
		/// Lets OnRowSelect turn the selected row object back into its entry; null between
		/// ClearRows and the next SetLeaderboardMenu.
		/// </summary>
		private Dictionary<GameObject, LeaderboardData> _rowInfos;
		/// <summary>
		/// Each inner list holds a single row, so the focus group is one column and up/down steps
		/// from row to row.
		/// </summary>
		private List<List<GameObject>> _rowsNav;
		/// <summary>
		/// The row objects this view created; ClearRows destroys each one and empties the list.
		/// </summary>
		private List<GameObject> _rows = new List<GameObject>();

		/// <summary>
		/// Stays null until SetCurrentPlayerData; while null, no row is matched as the user's own.
		/// </summary>
		private LeaderboardData _currentPlayerData;

		public LeaderboardView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
			: base(uiScreenId, prefab, destObj)
		{
		}

		public override void Show()
		{
			base.Show();

			// The listeners are added and the focus controller activated before OnEntered.
			AddInputBackListener(OnBackInput);
			AddInputGenericListener(OnGenericInput);
			UIScreenViewMgr.Instance.FocusController.Activate();

			OnEntered();
		}

		public override void Hide()
		{
			RemoveInputBackListener();
			RemoveInputGenericListener();
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			// Drops the current focus and the primary device's focus group built by
			// SetLeaderboardMenu.
			UIScreenViewMgr.Instance.FocusController.SetFocus(null, true);
			UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);

			base.Hide();
			OnLeft();
		}

		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<LeaderboardVariables>();

			_menuVariables.ScreenTitle.text = UILocalization.kLeaderboardTitle;
			_menuVariables.RankTitle.text = UILocalization.kLeaderboardRank;
			_menuVariables.GamertagTitle.text = UILocalization.kLeaderboardGamertag;
			_menuVariables.YouTag.text = UILocalization.kLeaderboardYouTag;

			// The loop walks the enum values 0 to 7 in order, so StatTitles must have at least
			// eight labels or indexing throws.
			for (eSortingStats stat = eSortingStats.StatW; stat <= eSortingStats.StatSo; ++stat)
			{
				_menuVariables.StatTitles[(int)stat].text = GetStatTitle(stat);
			}
		}

		protected override void Reset()
		{
			base.Reset();

			ClearRows();
		}

		public override void Destroy()
		{
			ClearRows();

			_menuVariables = null;

			base.Destroy();
		}

		public void SetLeaderboardFilterType(eFilterType filterType)
		{
			// A value outside the three cases leaves the label text unchanged.
			switch (filterType)
			{
				case eFilterType.TopPerformers:
					_menuVariables.FilterTypeLabel.text = UILocalization.kLeaderboardFilterType1;
					break;
				case eFilterType.AroundYou:
					_menuVariables.FilterTypeLabel.text = UILocalization.kLeaderboardFilterType2;
					break;
				case eFilterType.Friends:
					_menuVariables.FilterTypeLabel.text = UILocalization.kLeaderboardFilterType3;
					break;
			}
		}

		public void SetLeaderboardSortingColumn(eSortingStats sortingStat)
		{
			_menuVariables.SortingStatLabel.text = GetStatFullTitle(sortingStat);
		}

		// The main user's own row.
		public void SetCurrentPlayerData(LeaderboardData data)
		{
			_currentPlayerData = data;
			_menuVariables.CurrentPlayerRenderer.SetData(data);
		}

		// The rows of the board, in their order; focuses the main user's row when asked and found, else the first row.
		public void SetLeaderboardMenu(List<LeaderboardData> data, bool focusCurrentPlayer)
		{
			// Destroys the rows of any earlier call and removes their handlers before the new rows
			// are made.
			ClearRows();

			_rowInfos = new Dictionary<GameObject, LeaderboardData>();
			_rowsNav = new List<List<GameObject>>();

			GameObject focus = null;
			for (int i = 0; i < data.Count; ++i)
			{
				GameObject row = (GameObject)UnityEngine.Object.Instantiate(_menuVariables.LeaderboardRendererPrefab);
				row.transform.parent = _menuVariables.MenuContainer.transform;
				// The row's position is the row spacing times its index.
				row.transform.localPosition = _menuVariables.DeltaBetweenRows * i;
				row.transform.localScale = Vector3.one;
				row.GetComponent<LeaderboardRenderer>().SetData(data[i]);

				_rows.Add(row);
				_rowInfos.Add(row, data[i]);
				_rowsNav.Add(new List<GameObject> { row });
				UIEventDeviceListener.Get(row).onItemReleased += OnRowSelect;

				// The first row is taken as a default; after that, only a row whose gamertag
				// matches the user's replaces it, and if several match, the last wins. For five
				// entries with the user at index 3: with focusCurrentPlayer set the focus ends on
				// row 3, otherwise on row 0.
				if (focus == null || (focusCurrentPlayer && _currentPlayerData != null && data[i].GamerTag == _currentPlayerData.GamerTag))
				{
					focus = row;
				}
			}

			// With empty data, no row is made and no focus group is set.
			if (focus != null)
			{
				UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_rowsNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric);
				UIScreenViewMgr.Instance.FocusController.SetFocus(focus, PrimaryDevice, true);
			}
		}

		private void ClearRows()
		{
			foreach (GameObject row in _rows)
			{
				// The handler is removed before the row is destroyed, so no subscription is left
				// on a dead row.
				UIEventDeviceListener.Get(row).onItemReleased -= OnRowSelect;
				UnityEngine.Object.Destroy(row);
			}
			_rows.Clear();
			_rowInfos = null;
			_rowsNav = null;
		}

		private void OnRowSelect(GameObject source, Device device)
		{
			// Input from any device other than the primary one is ignored.
			if (device == PrimaryDevice)
			{
				OnItemSelected(_rowInfos[source], device);
			}
		}

		private void OnBackInput(bool isDown, Device device)
		{
			// Back acts on the press, while the generic inputs below act on the release.
			if (device == PrimaryDevice && isDown)
			{
				OnBackSelected();
			}
		}

		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
		{
			if (device == PrimaryDevice && !isDown)
			{
				switch (input)
				{
					case UIFocusController.GenericInputs.LeftBumper:
						DispatchEvent(UIEventID.eLeaderboardFilterTypeDecreased, device);
						break;
					case UIFocusController.GenericInputs.RightBumper:
						DispatchEvent(UIEventID.eLeaderboardFilterTypeIncreased, device);
						break;
					case UIFocusController.GenericInputs.Action1:
						DispatchEvent(UIEventID.eLeaderboardSortingStats, device);
						break;
				}
			}
		}

		private static string GetStatTitle(eSortingStats stat)
		{
			switch (stat)
			{
				case eSortingStats.StatW:
					return UILocalization.kLeaderboardStatW;
				case eSortingStats.StatPct:
					return UILocalization.kLeaderboardStatPct;
				case eSortingStats.StatHr:
					return UILocalization.kLeaderboardStatHr;
				case eSortingStats.StatR:
					return UILocalization.kLeaderboardStatR;
				case eSortingStats.StatSb:
					return UILocalization.kLeaderboardStatSb;
				case eSortingStats.StatAvg:
					return UILocalization.kLeaderboardStatAvg;
				case eSortingStats.StatEra:
					return UILocalization.kLeaderboardStatEra;
				// The default covers StatSo and also any value outside the enum.
				default:
					return UILocalization.kLeaderboardStatSo;
			}
		}

		private static string GetStatFullTitle(eSortingStats stat)
		{
			switch (stat)
			{
				case eSortingStats.StatW:
					return UILocalization.kLeaderboardStatWFull;
				case eSortingStats.StatPct:
					return UILocalization.kLeaderboardStatPctFull;
				case eSortingStats.StatHr:
					return UILocalization.kLeaderboardStatHrFull;
				case eSortingStats.StatR:
					return UILocalization.kLeaderboardStatRFull;
				case eSortingStats.StatSb:
					return UILocalization.kLeaderboardStatSbFull;
				case eSortingStats.StatAvg:
					return UILocalization.kLeaderboardStatAvgFull;
				case eSortingStats.StatEra:
					return UILocalization.kLeaderboardStatEraFull;
				// As in GetStatTitle, the default covers StatSo and any out-of-range value.
				default:
					return UILocalization.kLeaderboardStatSoFull;
			}
		}
	}
}
