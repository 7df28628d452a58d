using UnityEngine;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// The menu on the independant UI layer that stays above the screens: the icon shown while the leaderboards
	// are fetched and the icon shown while the game saves or loads.
	// </summary>
	// -----------------------------------------------------------------------
	public class IndependantMenuView : MonoBehaviour
	{
		[SerializeField]
		private GameObject _fetchingLeaderboardIcon;

		[SerializeField]
		private UILabel _fetchingLeaderboardLabel;

		[SerializeField]
		private GameObject _savingLoadingIcon;

		/// <summary>
		/// The label text is reset to the localized string on every call, show or hide. Only the
		/// icon's active state follows the flag.
		/// </summary>
		public void ShowFetchingLeaderboardIcon(bool show)
		{
			if (_fetchingLeaderboardLabel != null)
			{
				_fetchingLeaderboardLabel.text = UILocalization.kFetchingLeaderboards;
			}
			_fetchingLeaderboardIcon.SetActive(show);
		}

		/// <summary>
		/// False when no saving/loading icon is assigned.
		/// </summary>
		public bool IsSavingLoadingIconActive()
		{
			return _savingLoadingIcon != null && _savingLoadingIcon.activeSelf;
		}
	}
}
