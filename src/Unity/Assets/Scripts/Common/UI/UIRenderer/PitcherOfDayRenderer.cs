/*
 * Fills a pitcher card from a PlayerData: name, picture, throwing hand and a one-line stats
 * summary. SetTeamData separately applies the team colour and logo for an eTeam. Every widget
 * field is optional; a null reference skips that part, so one prefab can show only a subset. Like
 * SetData, SetTeamData writes straight to the widgets.
 */
using UnityEngine;
using RBITeamPositionExt = Game.RBITeamPositionExt;

namespace Game
{

public class PitcherOfDayRenderer : UIRenderer<PlayerData>
{
	public PlayerData Data { get; protected set; }
	
	[SerializeField] private UITexture _pitcherTexture;
	[SerializeField] private UITexture _pitcherTeamTexture;
	[SerializeField] private UISprite _pitcherTeamColor;
	[SerializeField] private UILabel _pitcherName;
    [SerializeField] private UILabel _pitcherHand;
    [SerializeField] private UILabel _pitcherStatsLabel;
	
	public override void SetData( PlayerData obj )
	{
		Data = obj;
		SetVisual();
	}
	
	private void SetVisual()
	{
        if ( _pitcherName != null )
        {
		    // Joins the names with ". ", e.g. "J" and "Smith" give "J. Smith".
		    _pitcherName.text = Data.FirstName + ". " + Data.LastName;
        }

        if ( _pitcherTexture != null )
        {
            _pitcherTexture.mainTexture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(  Data.Id, RBITeamPositionExt.IsPitcher( Data.NaturalPosition ), false );
        }

        if ( _pitcherHand != null )
        {
		    // Any hand other than Left is shown as right-handed.
		    _pitcherHand.text = ( Data.ThrowSide == eHandedness.Left ) ? UILocalization.kPlayerLeftHand : UILocalization.kPlayerRightHand;
        }

		if ( _pitcherStatsLabel != null )
		{
			string eraTitle = UILocalization.kPitcherStatsEra;
			string eraValue = Data.DisplayedPitchingStats.EarnedRunAverage.ToString( "F" );
			// Starting pitchers show strikeouts; every other natural position shows saves, and the
			// title is chosen with the same test so label and value match. For example, an ERA of
			// 3.456 with 180 strikeouts gives "<ERA title>: 3.46  |  <SO title>: 180", since "F"
			// uses the culture's default decimal count.
			string strikeoutTitle = ( Data.NaturalPosition == eRBITeamPosition.StartingPitcher ) ? UILocalization.kPitcherStatsSo : UILocalization.kPitcherStatsSv;
			string strikeoutValue = ( Data.NaturalPosition == eRBITeamPosition.StartingPitcher ) ?  Data.DisplayedPitchingStats.Strikeouts.ToString() : Data.DisplayedPitchingStats.Saves.ToString();
			_pitcherStatsLabel.text = eraTitle + ": " + eraValue + "  |  " + strikeoutTitle + ": " + strikeoutValue;
		}	
	}
	
	public void SetTeamData( eTeam team )
	{
		if ( _pitcherTeamColor != null )
		{
			_pitcherTeamColor.color = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo( team ).Color;
		}

        if ( _pitcherTeamTexture != null )
        {
            // The logo is looked up by the enum's integer value, so the Teams list must be ordered
            // to match eTeam.
            Texture2D pitcherTeamIcon = ManagerSingleton<TeamAssets>.Instance.Teams[ (int)team ].BigLogo2d;

            _pitcherTeamTexture.mainTexture = pitcherTeamIcon;
        }
	}
}

} // namespace Game
