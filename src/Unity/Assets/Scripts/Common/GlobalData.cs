/*
 * Holds game-wide state that survives scene loads, including the save version, the boot videos and
 * credits data, unlock flags and the last game's statistics. Awake marks the object persistent and
 * creates a fresh Session and GameSetup. Update then drives the session by calling Execute every
 * frame, which relies on Awake having run first.
 */
using GameFramework;
using UnityEngine;
using System;

namespace Game
{
public class GlobalData : ManagerSingleton<GlobalData>
{
	// Current build version
	public const string BuildVersion = "0.1.140210.07";

	public Version SaveVersion { get { return _saveVersion; } }
	[SerializeField] private Version _saveVersion;

	public BootVideos BootVideos { get { return _bootVideos; } }
	[SerializeField] private BootVideos _bootVideos;
	public bool IsVideoPlaying;
	
	public CreditsLabels CreditsLabels { get { return _creditsLabels; } }
	[SerializeField] private CreditsLabels _creditsLabels;
		
	public Session Session { get { return _session; } }
	private Session _session;
	
	public GameSetup GameSetup { get { return _gameSetup; } }
	private GameSetup _gameSetup;
	
	/// <summary>
	/// NonSerialized keeps these fields out of Unity serialization, so each run starts from the
	/// field initializers rather than from values saved in the scene.
	/// </summary>
	[NonSerialized] public GameStatistic LastGameStatistics = new GameStatistic();
	
	[NonSerialized]
	public bool AllStarAmericanTeamLocked;
	
	[NonSerialized]
	public bool AllStarNationalTeamLocked;

	public bool IsAllUniformUnlocked;
	public bool IsDLCUnlocked { get; private set; }
	
#region Monobehaviour
	protected override void Awake()
	{
		base.Awake();
		
		DontDestroyOnLoad( this );
		
		_session = new Session();
		_gameSetup = new GameSetup();
	}
	
	private void Update()
	{
		Session.Execute();
	}
#endregion
}
	
} // namespace Game
