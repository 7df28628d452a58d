/*
 * Runs the player substitution screen in three modes: a single pitcher or batter change requested
 * from the pause menu, and a pre-game pitcher choice for both teams (DoublePitcher). Enter sets up
 * the screen and returns _substitutionTask. The component ends that task with TerminateTask once
 * the selection is complete, the user backs out, the choice is made automatically or the session
 * ends. Selections arrive through OnUICallback and are applied to the lineup cards or to the ball
 * game model. Run polls a session-ended flag and, while a selection menu is up, advances the
 * view's automatic selection every half second.
 */
using UnityEngine;
using System.Collections.Generic;
using GFAsyncLib;
using GFContextLib;
using Game;
using Game.EventData;
using GameFramework;

namespace Game
{
	public class PlayerSubstitutionComponent : GFContextComponent
	{
		/// <summary>
		/// Seconds between the AutoSelectFrame calls made in Run.
		/// </summary>
		private const float kAutoSelectionSpeed = 0.5f;

		private PlayerSubtitutionType _substitutionType;
		/// <summary>
		/// Time the last selection menu was set up or last auto-advanced; -1, or any value not
		/// above 0, turns auto-selection off in Run.
		/// </summary>
		private float _lastRunTime = -1.0f;
		private GFMasterAsyncTask _substitutionTask;
		/// <summary>
		/// Devices that have already picked during this visit; only a device's first selection
		/// counts, and later ones are ignored.
		/// </summary>
		private List<Device> _deviceThatHasSelected = new List<Device>();
		/// <summary>
		/// Set by the session-ended event and consumed by the next Run, which terminates the task
		/// from there.
		/// </summary>
		private bool _sessionEnded;

		public PlayerSubstitutionComponent(PlayerSubtitutionType substitutionType)
			: base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntering)
		{
			_substitutionType = substitutionType;
		}

		/// <summary>
		/// The returned task stays open until TerminateTask is called; InitScreen may end it
		/// straight away when no user has to choose.
		/// </summary>
		protected override GFAsyncTask Enter(uint aActionTask)
		{
			base.Enter(aActionTask);

			_substitutionTask = new GFMasterAsyncTask(AsyncTaskMgr);
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded += OnSessionEnded;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionReset += OnSessionReset;
			
			UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent += OnUICallback;
			InitScreen();
			return _substitutionTask;
		}

		protected override void Run(float aDeltaTime)
		{
			// The flag is cleared before acting, so a session end terminates the task once; a
			// session reset before the next Run cancels it.
			if (_sessionEnded)
			{
				_sessionEnded = false;
				if (_substitutionTask != null)
				{
					_substitutionTask.TerminateTask();
				}
			}

			// Example: with _lastRunTime at 10.0, a frame at 10.6 is more than 0.5 later, so
			// AutoSelectFrame runs and the timer restarts from 10.6.
			if (_lastRunTime > 0.0f && UnityEngine.Time.time - _lastRunTime > kAutoSelectionSpeed)
			{
				_lastRunTime = UnityEngine.Time.time;
				UIScreenFactory.PlayerSubstitutionViewInstance.AutoSelectFrame();
			}
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			base.Leave(aActionTask);

			UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent -= OnUICallback;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded -= OnSessionEnded;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionReset -= OnSessionReset;

			// Turn off auto-selection and forget the picks so the next Enter starts fresh, then
			// allow the in-game substitution button again.
			_lastRunTime = -1.0f;
			_deviceThatHasSelected.Clear();
			_substitutionTask = null;
			ManagerSingleton<BallGameModel>.Instance.IsSubstitutionButtonPressAllowed = true;

			return AsyncTaskMgr.DoneInstance;
		}

		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch (eventId)
			{
				case UIEventID.eItemSelection:
					ItemSelectionData data = (ItemSelectionData)obj;
					PlayerSubstitutionData playerData = data.Object as PlayerSubstitutionData;

					Device fromDevice = data.Device;

					if (_deviceThatHasSelected.Contains(fromDevice))
					{
						return;
					}

					_deviceThatHasSelected.Add(fromDevice);

					// In DoublePitcher mode each user picks a pitcher for their own team: the home
					// user's device changes the home lineup and any other device changes the away
					// lineup. That device's navigation is then locked, and the task ends once two
					// different devices have picked.
					if (_substitutionType == PlayerSubtitutionType.DoublePitcher)
					{
						if (fromDevice == ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(TeamSide.Home).Device)
						{
							ManagerSingleton<BallGameModel>.Instance.HomeLineupCard.ReplacePitcher(playerData.Data);
						}
						else
						{
							ManagerSingleton<BallGameModel>.Instance.AwayLineupCard.ReplacePitcher(playerData.Data);
						}

						UIScreenFactory.PlayerSubstitutionViewInstance.DisableMenuNavigation(fromDevice);

						if (_deviceThatHasSelected.Count == 2)
						{
							_substitutionTask.TerminateTask();
						}
					}
					else
					{
						// Pitcher and Batter modes have a single picker, so the first selection is
						// applied and ends the screen.
						SubstitutePlayer(playerData.Data);
						_substitutionTask.TerminateTask();
					}
					break;

				case UIEventID.eNavContinue:
					// Continue skips the pre-game choice only in Season and Postseason, where
					// InitScreen has already put each team's rotation pitcher on the lineup cards.
					if (_substitutionTask != null && !_substitutionTask.IsDone && _substitutionType == PlayerSubtitutionType.DoublePitcher)
					{
						if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Season || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
						{
							UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
							_substitutionTask.TerminateTask();
						}
					}
					break;
				case UIEventID.eNavBack:
					UIScreenFactory.PlayerSubstitutionViewInstance.OnUIScreenViewEvent -= OnUICallback;		// We don't want to process user input while we are waiting for the transition to finish

					// Back cancels a single substitution without changing anything; in
					// DoublePitcher mode the task is not ended here.
					if (_substitutionType != PlayerSubtitutionType.DoublePitcher)
					{
						_substitutionTask.TerminateTask();
					}
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Applies the pick to the ball game model for Pitcher and Batter; DoublePitcher picks go
		/// straight to the lineup cards in OnUICallback, so other types do nothing here.
		/// </summary>
		private void SubstitutePlayer(PlayerData playerData)
		{
			if(_substitutionType == PlayerSubtitutionType.Pitcher)
			{
				ManagerSingleton<BallGameModel>.Instance.ReplacePitcher(playerData);
			}
			else if(_substitutionType == PlayerSubtitutionType.Batter)
			{
				ManagerSingleton<BallGameModel>.Instance.ReplaceBatter(playerData);
			}
		}

		private void InitScreen()
		{
			_deviceThatHasSelected.Clear();
			UIScreenFactory.PlayerSubstitutionViewInstance.SetCurrentDateVisibility(false);

			string screenTitleInit;
			if (_substitutionType == PlayerSubtitutionType.DoublePitcher)
			{
				screenTitleInit = UILocalization.kPitcherSelection;
				GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
				LineupCard homeLineupCard = gameSetup.GetLineupCard(TeamSide.Home);
				LineupCard awayLineupCard = gameSetup.GetLineupCard(TeamSide.Away);
				ManagerSingleton<AudioScripts>.Instance.MusicGameIntro.Play();

				UIScreenFactory.PlayerSubstitutionViewInstance.SetSubstitutionType(_substitutionType, UIScreenFactory.PlayerSubstitutionViewInstance.PrimaryDevice);
				// When no user has to choose (both sides are AI, or either side's device equals
				// Device.LocalUserCount), each team takes its first available pitcher, the view is
				// hidden and the task ends at once. Each lineup must then have at least one
				// available pitcher.
				if (gameSetup.GetUser(TeamSide.Home).Device == Device.Ai && gameSetup.GetUser(TeamSide.Away).Device == Device.Ai
					|| gameSetup.GetUser(TeamSide.Home).Device == Device.LocalUserCount || gameSetup.GetUser(TeamSide.Away).Device == Device.LocalUserCount
					)
				{
					homeLineupCard.ReplacePitcher(homeLineupCard.GetAvailablePitchers()[0]);
					awayLineupCard.ReplacePitcher(awayLineupCard.GetAvailablePitchers()[0]);
					UIScreenFactory.PlayerSubstitutionViewInstance.uiObject.SetActive(false);
					_substitutionTask.TerminateTask();
				}
				else
				{
					// In Season and Postseason the starter comes from a rotation instead of a
					// choice.
					if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Season || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
					{
						screenTitleInit = UILocalization.kTodaysPitchers;

						PlayerData pitcherOfDay, awayPitcher;

						int totalHomePlayed, totalAwayPlayed, indexToUse;

						// In the regular season, before the postseason is initialized, both teams
						// use the season's games-played count. Otherwise each team's own count of
						// postseason games is used, taken from the season's postseason or from the
						// standalone one.
						if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Season &&
							!ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason.Initialized)
						{
							totalHomePlayed = totalAwayPlayed = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.GamesPlayed;
						}
						else
						{
							Postseason postseason = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Season
								? ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason
								: ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason;

							totalHomePlayed = postseason.GetTotalGamesPlayed(gameSetup.GetTeam(TeamSide.Home));
							totalAwayPlayed = postseason.GetTotalGamesPlayed(gameSetup.GetTeam(TeamSide.Away));
						}

						// The rotation index wraps over the starting pitchers; for example, 7
						// games played with 5 starters gives index 2, the third starter.
						indexToUse = totalHomePlayed % homeLineupCard.StartingPitchers.Count;
						pitcherOfDay = homeLineupCard.StartingPitchers[indexToUse];

						indexToUse = totalAwayPlayed % awayLineupCard.StartingPitchers.Count;
						awayPitcher = awayLineupCard.StartingPitchers[indexToUse];

						// The date is shown only in the regular season, read from the generated
						// schedule at the games-played index.
						bool addDateToSeason = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Season && !ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.Postseason.Initialized;
						UIScreenFactory.PlayerSubstitutionViewInstance.SetCurrentDateVisibility(addDateToSeason);
						if (addDateToSeason)
						{
							List<GameSchedule> schedule = ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GenerateGameSchedule(
								ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.UserTeam,
								ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.SeasonType,
								includeAllStarGame: true);
							System.DateTime currentDate = schedule[ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season.GamesPlayed].Date;
							string date = GetFormatedDate(currentDate);
							UIScreenFactory.PlayerSubstitutionViewInstance.SetCurrentDate(date);
						}

						// Each playing user is matched to a team, and to that team's rotation
						// pitcher, by comparing the user's device with the home user's device.
						Device player1 = gameSetup.GetUser(PlayingUser.Player1).Device;
						eTeam team1 = (player1 == gameSetup.GetUser(TeamSide.Home).Device) ? gameSetup.GetTeam(TeamSide.Home) : gameSetup.GetTeam(TeamSide.Away);
						PlayerData pitcher1 = (player1 == gameSetup.GetUser(TeamSide.Home).Device) ? pitcherOfDay : awayPitcher;
						Device player2 = gameSetup.GetUser(PlayingUser.Player2).Device;
						eTeam team2 = (player2 == gameSetup.GetUser(TeamSide.Home).Device) ? gameSetup.GetTeam(TeamSide.Home) : gameSetup.GetTeam(TeamSide.Away);
						PlayerData pitcher2 = (player2 == gameSetup.GetUser(TeamSide.Home).Device) ? pitcherOfDay : awayPitcher;

						//SET PITCHER OF THE DAY
						UIScreenFactory.PlayerSubstitutionViewInstance.SetPitcherOfDay(player1, team1, pitcher1);
						UIScreenFactory.PlayerSubstitutionViewInstance.SetPitcherOfDay(player2, team2, pitcher2);
						// The rotation pitchers are applied immediately, so Continue can end the
						// screen without any selection.
						homeLineupCard.ReplacePitcher(pitcherOfDay);
						awayLineupCard.ReplacePitcher(awayPitcher);
					}

					else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Ranked)
					{
						LineupCard lineupCard1 = (gameSetup.GetUser(PlayingUser.Player1) == gameSetup.GetUser(TeamSide.Home)) ? homeLineupCard : awayLineupCard;
						LineupCard lineupCard2 = (gameSetup.GetUser(PlayingUser.Player2) == gameSetup.GetUser(TeamSide.Home)) ? homeLineupCard : awayLineupCard;

						SetPlayerSelectionMenu(gameSetup.GetUser(PlayingUser.Player1).Device, lineupCard1);

						if (gameSetup.GetUser(PlayingUser.Player2).Device == Device.Ai)
						{
							List<PlayerData> availablePitchers = lineupCard2.GetAvailablePitchers();
							PlayerData startingPitcher = GetRandomStartingPitcher(availablePitchers);
							SetPlayerSelectionMenu(gameSetup.GetUser(PlayingUser.Player2).Device, lineupCard2, startingPitcher);
						}
						else
						{
							SetPlayerSelectionMenu(gameSetup.GetUser(PlayingUser.Player2).Device, lineupCard2);
						}
					}

					UIScreenFactory.PlayerSubstitutionViewInstance.SetPrompts(_substitutionType);
				}

				// Back input is off for the pre-game choice.
				UIScreenFactory.PlayerSubstitutionViewInstance.SetBackInput(false);
			}
			else
			{
				screenTitleInit = _substitutionType == PlayerSubtitutionType.Pitcher ? UILocalization.kPitcherSubstitution : UILocalization.kBatterSubstitution;
				// A single substitution receives an object[] from the pause menu: the device at
				// index 0 and an optional PlayerData to preselect at index 1.
				object[] userData = (object[])Context.UserData;

				Device fromDevice = (Device)userData[0];
				UIScreenFactory.PlayerSubstitutionViewInstance.SetSubstitutionType(_substitutionType, fromDevice);

				PlayerData forceSelection = userData[1] != null ? (PlayerData)userData[1] : null;
				SetPlayerSelectionMenu(fromDevice, playerToSelect: forceSelection);
				UIScreenFactory.PlayerSubstitutionViewInstance.SetPrompts(_substitutionType);

				UIScreenFactory.PlayerSubstitutionViewInstance.SetBackInput(true);
			}

			UIScreenFactory.PlayerSubstitutionViewInstance.SetScreenTitle(screenTitleInit);
		}

		private string GetFormatedDate(System.DateTime date)
		{
			// Looks up a localized month pattern keyed by month number (April gives
			// "PlayerSubstitutionMonth_4") and fills the day into it as format argument 0.
			string month = RBI2013.Localization.Localization.instance.Get("PlayerSubstitutionMonth_" + date.Month);
			return string.Format(month, date.Day);
		}

		/// <summary>
		/// Builds the entries for one device's selection menu. Pitcher modes list all pitchers of
		/// the given lineup, or of the defense lineup when none is passed. Batter mode lists the
		/// offense's bench players and checks them against its available batters. Each entry's Id
		/// is its index in the full list, and playerToSelect is preselected only if it is available
		/// and its Id matches; any other type leaves both lists empty.
		/// </summary>
		private void SetPlayerSelectionMenu(Device device, LineupCard aLineupCard = null, PlayerData playerToSelect = null)
		{
			LineupCard lineupCard;
			List<PlayerData> allPlayers = new List<PlayerData>();
			List<PlayerData> availablePlayers = new List<PlayerData>();

			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			// Any device other than the home user's gets the away team.
			eTeam currentUserTeam = (device == gameSetup.GetUser(TeamSide.Home).Device) ? gameSetup.GetTeam(TeamSide.Home) : gameSetup.GetTeam(TeamSide.Away);

			if (_substitutionType == PlayerSubtitutionType.Pitcher || _substitutionType == PlayerSubtitutionType.DoublePitcher)
			{
				lineupCard = aLineupCard != null ? aLineupCard : ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();

				allPlayers = lineupCard.AllPitchers;
				availablePlayers = lineupCard.GetAvailablePitchers();
			}
			else if (_substitutionType == PlayerSubtitutionType.Batter)
			{
				lineupCard = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();

				allPlayers = lineupCard.AllBenchPlayers;
				availablePlayers = lineupCard.GetAvailableBatters();
			}

			List<PlayerSubstitutionData> playerDataList = new List<PlayerSubstitutionData>();
			PlayerSubstitutionData selectedPlayer = null;
			for (int i = 0; i < allPlayers.Count; i++)
			{
				PlayerSubstitutionData.ePlayerState status = GetPlayerStatus(allPlayers[i], availablePlayers);
				PlayerSubstitutionData playerSubstitutionData = CreatePlayerData(i, allPlayers[i], currentUserTeam, status);
				playerDataList.Add(playerSubstitutionData);
				if (status == PlayerSubstitutionData.ePlayerState.Available && playerToSelect != null && playerToSelect.Id == allPlayers[i].Id)
				{
					selectedPlayer = playerSubstitutionData;
				}
			}

			// Setting the timer turns on automatic selection in Run.
			_lastRunTime = UnityEngine.Time.time;
			PlayingUser player = (device == ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(PlayingUser.Player1).Device) ? PlayingUser.Player1 : PlayingUser.Player2;
			UIScreenFactory.PlayerSubstitutionViewInstance.SetPlayerSelectionMenu(player, device, currentUserTeam, playerDataList, selectedPlayer);

			// For an AI side in the pre-game choice, AutoSelectFrame is called right away once for
			// each available pitcher plus one more time.
			if(_substitutionType == PlayerSubtitutionType.DoublePitcher && device == Device.Ai)
			{
				for (int i = 0; i < availablePlayers.Count + 1; i++)
				{
					UIScreenFactory.PlayerSubstitutionViewInstance.AutoSelectFrame();
				}
			}
		}

		/// <summary>
		/// Availability is checked first, so an available player is never marked Current. A player
		/// who is not available but is the current pitcher (when one exists) is Current, and all
		/// others are Used; players are compared with ==.
		/// </summary>
		private PlayerSubstitutionData.ePlayerState GetPlayerStatus(PlayerData playerToExamine, List<PlayerData> availablePlayers)
		{
			for (int i = 0; i < availablePlayers.Count; i++)
			{
				if (playerToExamine == availablePlayers[i])
				{
					return PlayerSubstitutionData.ePlayerState.Available;
				}
			}

			if (ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcherEntry() != null)
			{
				if (playerToExamine == ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher())
				{
					return PlayerSubstitutionData.ePlayerState.Current;
				}
			}

			return PlayerSubstitutionData.ePlayerState.Used;
		}

		/// <summary>
		/// Returns the players of allPlayers that are not in availablePlayers, keeping their
		/// original order.
		/// </summary>
		private List<PlayerData> GetUsedPlayers(List<PlayerData> allPlayers, List<PlayerData> availablePlayers)
		{
			List<PlayerData> usedPlayers = new List<PlayerData>();

			for (int i = 0; i < allPlayers.Count; i++)
			{
				bool playerIsAvailable = false;
				for (int j = 0; j < availablePlayers.Count; j++)
				{
					if (allPlayers[i] == availablePlayers[j])
					{
						playerIsAvailable = true;
						break;
					}
				}

				if (!playerIsAvailable)
				{
					usedPlayers.Add(allPlayers[i]);
				}
			}
			return usedPlayers;
		}

		/// <summary>
		/// Chooses uniformly among the pitchers whose natural position is StartingPitcher;
		/// Random.Range with int bounds excludes the upper bound, so every index can be picked, and
		/// at least one starter must be present.
		/// </summary>
		private PlayerData GetRandomStartingPitcher(List<PlayerData> pitchers)
		{
			List<PlayerData> startingPitchers = new List<PlayerData>();

			for (int i = 0; i < pitchers.Count; i++)
			{
				if (pitchers[i].NaturalPosition == eRBITeamPosition.StartingPitcher)
				{
					startingPitchers.Add(pitchers[i]);
				}
			}

			return startingPitchers[UnityEngine.Random.Range(0, startingPitchers.Count)];
		}
		/// <summary>
		/// Every entry is created with IsUnlocked false, and IsBatter is true only in Batter mode.
		/// </summary>
		private PlayerSubstitutionData CreatePlayerData(int playerId, PlayerData playerData, eTeam team, PlayerSubstitutionData.ePlayerState playerState)
		{
			bool playerIsUnlocked = false;

			PlayerSubstitutionData playerDataInit = new PlayerSubstitutionData()
			{
				Id = playerId,
				CurrentTeam = team,
				Data = playerData,
				IsUnlocked = playerIsUnlocked,
				State = playerState,
				IsBatter = _substitutionType == PlayerSubtitutionType.Batter,
			};
			return playerDataInit;
		}

		private void OnSessionEnded()
		{
			_sessionEnded = true;
		}

		private void OnSessionReset()
		{
			_sessionEnded = false;
		}
	}
}
