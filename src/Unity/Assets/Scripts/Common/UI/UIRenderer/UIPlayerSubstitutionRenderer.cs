/*
 * Fills one row of the substitution menu from a PlayerSubstitutionData. SetData stores the item
 * and writes the name, picture, hand or pitcher role, stats and state into whichever serialized
 * widgets are assigned, then clears the highlight. Data.IsBatter decides what the position and
 * stats labels show. Setting Selected by itself only toggles the frame.
 */
using UnityEngine;

namespace Game
{

// An item of the player substitution menu: a pitcher or a bench player, his stats, and whether he can still come in.
public class UIPlayerSubstitutionRenderer : UIRenderer<PlayerSubstitutionData>
{
	public PlayerSubstitutionData Data { get; protected set; }

	[SerializeField] private UILabel _playerName;
	[SerializeField] private UILabel _playerPosition;
	[SerializeField] private UILabel _playerStats;
	[SerializeField] private UILabel _playerState;
	[SerializeField] private UITexture _playerPicture;
	[SerializeField] private GameObject _selectedFrame;

	private bool _selected;

	public bool Selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			if ( _selectedFrame != null )
			{
				_selectedFrame.SetActive( _selected );
			}
		}
	}

	public override void SetData( PlayerSubstitutionData obj )
	{
		Data = obj;
		SetVisual();
		// Clearing the highlight after SetVisual means a reused renderer never keeps the previous
		// item's frame.
		Selected = false;
	}

	private void SetVisual()
	{
		PlayerData player = Data.Data;

		if ( _playerName != null )
		{
			_playerName.text = player.FirstName + ". " + player.LastName;
		}

		if ( _playerPicture != null )
		{
			_playerPicture.mainTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture( player.Id, player.NaturalPosition.IsPitcher(), false );
		}

		if ( _playerPosition != null )
		{
			if ( Data.IsBatter )
			{
				_playerPosition.text = ( player.BatSide == eHandedness.Left ) ? UILocalization.kPlayerLeftHand : UILocalization.kPlayerRightHand;
			}
			else
			{
				// Only StartingPitcher reads as SP; any other natural position reads as RP.
				_playerPosition.text = ( player.NaturalPosition == eRBITeamPosition.StartingPitcher ) ? UILocalization.kPitcherSp : UILocalization.kPitcherRp;
			}
		}

		if ( _playerStats != null )
		{
			if ( Data.IsBatter )
			{
				DisplayedBattingStats batting = player.DisplayedBattingStats;
				_playerStats.text = string.Format( UILocalization.kBatterStatsFormat, Utils.GetPercentageFormat( batting.Average ), batting.Homeruns, batting.StolenBases );
			}
			else
			{
				DisplayedPitchingStats pitching = player.DisplayedPitchingStats;
				// The "F" format uses the culture's default decimal count (two in en-US), so 3.5
				// shows as 3.50.
				_playerStats.text = string.Format( UILocalization.kPitcherStatsFormat, pitching.EarnedRunAverage.ToString( "F" ), pitching.Strikeouts, pitching.Saves );
			}
		}

		if ( _playerState != null )
		{
			switch ( Data.State )
			{
				case PlayerSubstitutionData.ePlayerState.Current:
					_playerState.text = UILocalization.kPlayerCurrent;
					break;
				case PlayerSubstitutionData.ePlayerState.Used:
					_playerState.text = UILocalization.kPlayerUsed;
					break;
				// Any other state empties the label rather than keeping the previous item's text.
				default:
					_playerState.text = string.Empty;
					break;
			}
		}
	}
}

} // namespace Game
