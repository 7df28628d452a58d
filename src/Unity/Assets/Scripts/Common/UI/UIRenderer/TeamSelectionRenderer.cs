using UnityEngine;

namespace Game
{

/// <summary>
/// A team button of the team selection screens: the team's small logo (or the random team's), its name, and a lock
/// when the team cannot be picked.
/// </summary>
public class TeamSelectionRenderer : UIRenderer<TeamData>
{
	public TeamData Data { get; protected set; }

	[SerializeField] private UISprite _teamLogo;
	[SerializeField] private UILabel _teamName;
	[SerializeField] private GameObject _lockedMark;

	public override void SetData( TeamData obj )
	{
		Data = obj;
		SetVisual();
	}

	private void SetVisual()
	{
		if( _teamLogo != null )
		{
			_teamLogo.spriteName = Data.LogoPath;
		}

		if( _teamName != null )
		{
			_teamName.text = Data.IsRandom ? UILocalization.kRandomizeTeam : Data.TeamName;
		}

		if( _lockedMark != null )
		{
			_lockedMark.SetActive( Data.IsLocked );
		}
	}
}

} // namespace Game
