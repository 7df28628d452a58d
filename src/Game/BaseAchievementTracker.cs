using UnityEngine;
using System;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

// Follows the game of the main user for an achievement: the stats of the main user's lineup, the runs,
// the offense events, the half innings and the end of the game come to the virtual methods the
// achievements override. Dispose stops the following.

public class BaseAchievementTracker : IDisposable
{

////////////////////////////////////////////////////////////////////////////////////////////////////

protected BallGameModel _model;

protected User _mainUser;

protected TeamSide _teamSide;

protected TeamSide _opposingTeamSide;

LineupCard _lineupCard;

bool _disposed;

////////////////////////////////////////////////////////////////////////////////////

public BaseAchievementTracker ()
{
	// The model and the game setup are read once, here, so the tracker follows the game that is
	// set up when it is built.
	_model = ManagerSingleton<BallGameModel>.Instance;
	_mainUser = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
	
	GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
	
	// Any main user that is not the home user is taken as the away side.
	_teamSide = _mainUser == gameSetup.GetUser( TeamSide.Home ) ? TeamSide.Home : TeamSide.Away;
	_opposingTeamSide = _teamSide.OtherSide();
	
	_lineupCard = gameSetup.GetLineupCard( _teamSide );
	
	// Every handler added here must be removed in Dispose. Otherwise the lineup card and the model
	// keep calling a disposed tracker.
	_lineupCard.OnBattingStatUpdate += OnBattingStatUpdate;
	_lineupCard.OnPitchingStatUpdate += OnPitchingStatUpdate;
	
	_model.OnRunScored += OnRunScored;
	_model.OnGameOver += OnGameOver;
	_model.OnOffenseEvent += OnOffenseEvent;
	_model.OnHalfInningOver += OnHalfInningOver;
	_model.OnHalfInningChanged += OnHalfInningChanged;
}

////////////////////////////////////////////////////////////////////////////////////

public virtual void Dispose ()
{
	// A second Dispose returns here without removing the handlers again.
	if ( _disposed )
	{
		return;
	}
	
	_disposed = true;
	
	_lineupCard.OnBattingStatUpdate -= OnBattingStatUpdate;
	_lineupCard.OnPitchingStatUpdate -= OnPitchingStatUpdate;
	
	_model.OnRunScored -= OnRunScored;
	_model.OnGameOver -= OnGameOver;
	_model.OnOffenseEvent -= OnOffenseEvent;
	_model.OnHalfInningOver -= OnHalfInningOver;
	_model.OnHalfInningChanged -= OnHalfInningChanged;
}

////////////////////////////////////////////////////////////////////////////////////

// A batting stat of a batter of the main user's lineup went up by qty.
protected virtual void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
}

////////////////////////////////////////////////////////////////////////////////////

// A pitching stat of a pitcher of the main user's lineup went up by qty.
protected virtual void OnPitchingStatUpdate ( LineupCard.PitcherEntry pitcherEntry , PitchingResults.CumulativeStats stat , int qty )
{
}

////////////////////////////////////////////////////////////////////////////////////

// Runs were scored, by either team: the score already holds them.
protected virtual void OnRunScored ( int qty )
{
}

////////////////////////////////////////////////////////////////////////////////////

protected virtual void OnGameOver ( TeamSide winner )
{
}

////////////////////////////////////////////////////////////////////////////////////

// An offense event of the batter's play (hit, home run...), with the count of runners who were on base.
protected virtual void OnOffenseEvent ( eOffenseEvent offenseEvent , Runner runner , uint runnersOnBase )
{
}

////////////////////////////////////////////////////////////////////////////////////

// The third out of a half inning: the inning and side are still those of the half inning that ends.
protected virtual void OnHalfInningOver ()
{
}

////////////////////////////////////////////////////////////////////////////////////

// The next half inning began: the inning and side are those of the new half inning.
protected virtual void OnHalfInningChanged ()
{
}

}



}
