/*
 * Builds one tracker object per console achievement not yet reached and keeps the main user's
 * cumulative console stats up to date as the game goes. The constructor finds each achievement
 * class by name through reflection and gives it this tracker. An achievement that is reached calls
 * AchievementDone, which drops it, marks it in the main user's progress and asks the platform to
 * award it. Dispose unsubscribes the base events first, then disposes every achievement still
 * held.
 */
using UnityEngine;
using System;

namespace Game
{
////////////////////////////////////////////////////////////////////////////////////////////////////

// Follows the main user's games for the console achievements: cumulates the main user's stats of every game
// into the console achievement stats (the totals the platform leaderboards are given after the game), and holds
// the console achievements not reached yet, ConsoleAchievement01, ConsoleAchievement02... by their number.

public class ConsoleAchievementTracker : BaseAchievementTracker
{

////////////////////////////////////////////////////////////////////////////////////////////////////

const string _kConsoleAchievementTypePrefix = "Game.ConsoleAchievement";

/// <summary>
/// A home run counts as a grand slam only with three runners on base; the check uses &gt;= so any
/// count from 3 up qualifies.
/// </summary>
const uint _kGrandSlamRunnersOnBase = 3;

////////////////////////////////////////////////////////////////////////////////////

BaseConsoleAchievement_SeasonAchievement[] _consoleAchievements;

////////////////////////////////////////////////////////////////////////////////////

ConsoleAchievement _consoleAchievement { get { return _mainUser.GameProgress.ConsoleAchievement; } }

////////////////////////////////////////////////////////////////////////////////////

public ConsoleAchievementTracker ()
{
	// One slot per console achievement; a slot stays null when the achievement is already reached
	// or its class does not exist.
	_consoleAchievements = new BaseConsoleAchievement_SeasonAchievement[ ConsoleAchievement.kConsoleAchievementCount ];
	
	for ( int i = 0 ; i < _consoleAchievements.Length ; ++i )
	{
		// The number is 1-based and padded to two digits: i = 0 looks up
		// "Game.ConsoleAchievement01" and i = 9 looks up "Game.ConsoleAchievement10". With no
		// assembly name given, Type.GetType searches only the executing assembly and mscorlib.
		Type type = Type.GetType( _kConsoleAchievementTypePrefix + ( i + 1 ).ToString( "00" ) );
		
		if ( type != null && !_consoleAchievement.Achievements[i] )
		{
			// Activator looks for a constructor that accepts this tracker and throws
			// MissingMethodException if the class has none.
			_consoleAchievements[i] = (BaseConsoleAchievement_SeasonAchievement)Activator.CreateInstance( type , this );
		}
	}
}

////////////////////////////////////////////////////////////////////////////////////

public override void Dispose ()
{
	// The loop skips null slots, so a second Dispose only disposes what is still held.
	base.Dispose();
	
	for ( int i = 0 ; i < _consoleAchievements.Length ; ++i )
	{
		if ( _consoleAchievements[i] != null )
		{
			_consoleAchievements[i].Dispose();
			_consoleAchievements[i] = null;
		}
	}
}

////////////////////////////////////////////////////////////////////////////////////

// A console achievement is reached: it is kept in the main user's progress and awarded on the platform.
public void AchievementDone ( BaseConsoleAchievement_SeasonAchievement consoleAchievement )
{
	// The achievement must still be in the array; its zero-based slot is also its index in the
	// progress flags and in the platform award.
	int index = Array.IndexOf( _consoleAchievements , consoleAchievement );
	
	// The slot is cleared before Dispose so that the tracker's own Dispose does not dispose this
	// achievement a second time.
	_consoleAchievements[index] = null;
	consoleAchievement.Dispose();
	
	_consoleAchievement.Achievements[index] = true;
	
	// The progress flag is set even when no Achievement manager exists; only the platform award is
	// skipped.
	if ( ManagerSingleton<Achievement>.IsValid() )
	{
		ManagerSingleton<Achievement>.Instance.StartAwardAchievement( index );
	}
}

////////////////////////////////////////////////////////////////////////////////////

protected override void OnBattingStatUpdate ( LineupCard.BatterEntry batterEntry , BattingResults.CumulativeStats stat , int qty )
{
	base.OnBattingStatUpdate( batterEntry , stat , qty );
	
	// Only stats of the main user's lineup come here, because the base subscribes to that lineup
	// card alone.
	_consoleAchievement.Stats.BattingResults.IncreaseStat( stat , qty );
}

////////////////////////////////////////////////////////////////////////////////////

protected override void OnPitchingStatUpdate ( LineupCard.PitcherEntry pitcherEntry , PitchingResults.CumulativeStats stat , int qty )
{
	base.OnPitchingStatUpdate( pitcherEntry , stat , qty );
	
	_consoleAchievement.Stats.PitchingResults.IncreaseStat( stat , qty );
}

////////////////////////////////////////////////////////////////////////////////////

protected override void OnOffenseEvent ( eOffenseEvent offenseEvent , Runner runner , uint runnersOnBase )
{
	base.OnOffenseEvent( offenseEvent , runner , runnersOnBase );
	
	// Offense events come for both teams, so the offense side is checked against the main user's
	// side.
	if ( _model.GetOffenseSide() == _teamSide && offenseEvent == eOffenseEvent.HomeRun && runnersOnBase >= _kGrandSlamRunnersOnBase )
	{
		++_consoleAchievement.Stats.GrandSlamCount;
	}
}

}



}
