/*
 * Builds and drives the in-game pause menu. On entering it hooks into the pause view, the session
 * and the context's popup feedback component, fills the menu from the current game setup and
 * places the focus. Menu selections, back presses and mobile buttons each end the context or
 * request a transition to options, substitution or a quit confirmation popup. Before each of these
 * transitions it unsubscribes from view events, so no input is handled while the transition runs.
 * The quit popup's answer arrives later through OnPopupFeedback, which either leaves for the quit
 * flow or restores input, and Leave undoes the subscriptions made in Enter.
 */
using System;
using System.Collections.Generic;
using GFAsyncLib;
using GFContextLib;
using Game;
using Game.EventData;
using GameFramework;

using PopupButtonType = Game.EventData.PopupButtonData.eButtonType;

namespace Game
{
	public class PauseMenuComponent : GFContextComponent
	{
		/// <summary>
		/// Option ids stored in each button's Uid; OnUICallback casts the Uid back to decide what a
		/// selection does.
		/// </summary>
		public enum eOptionsList
		{
			Resume = 0,
			Substitution,
			Options,
			QuitGame,
			Help
		}

		/// <summary>
		/// Button descriptors are kept between visits; InitScreen rebuilds the list from them each
		/// time and updates the substitution button's lock state.
		/// </summary>
		private CommonButtonData _resumeButtonData = new CommonButtonData() { Label = UILocalization.kPauseMenuResumeLabel };
		private CommonButtonData _substitutionButtonData = new CommonButtonData() { Uid = (int)eOptionsList.Substitution, Label = UILocalization.kPauseMenuSubstitutionLabel };
		private CommonButtonData _optionsButtonData = new CommonButtonData() { Uid = (int)eOptionsList.Options, Label = UILocalization.kPauseMenuOptionsLabel };
		private CommonButtonData _quitButtonData = new CommonButtonData() { Uid = (int)eOptionsList.QuitGame, Label = UILocalization.kPauseMenuQuitGameLabel };
		private CommonButtonData _helpButtonData = new CommonButtonData() { Uid = (int)eOptionsList.Help, Label = UILocalization.kPauseHelpLabel };

		public PauseMenuComponent()
			:base(new ActionTaskCount(0, 0, 1, 1, 0, 0))
		{
		}

		private GameSetup GameSetup
		{
			get
			{
				return ManagerSingleton<GlobalData>.Instance.GameSetup;
			}
		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded += OnSessionEnded;

			((PauseMenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

			InitScreen();

			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			ManagerSingleton<GlobalData>.Instance.Session.OnSessionEnded -= OnSessionEnded;

			((PauseMenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Called by the popup feedback component once a popup has closed. Only a Yes on the
		/// QuitGame popup leaves the game: the ball game timer is reset, this context ends and the
		/// game flow moves to the Ftue context's QuitGame sub-context. Any other answer
		/// re-subscribes the view handler that HandleQuitClick removed and resets the mobile pause
		/// buttons, so the menu takes input again.
		/// </summary>
		protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, Game.EventData.PopupButtonData popupData, GameFramework.Device device)
		{
			if (transitionId == PopupTransitionMap.ePopupTransition.QuitGame && popupData.Type == PopupButtonType.Yes)
			{
				ManagerSingleton<BallGameModel>.Instance.ResetTimer();
				ContextMgr.RequestContextEnd();
				ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMap.eMainContext.Ftue, (uint)FTUEContextMap.eMainSubContext.QuitGame);
			}
			else
			{
				UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
				UIScreenFactory.PauseMenuViewInstance.ResetMobilePauseButtons();
			}
		}

		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch (eventId)
			{
				case UIEventID.eItemSelection:
					ItemSelectionData data = (ItemSelectionData)obj;

					// The selected item carries the CommonButtonData passed to SetPauseMenu, so
					// its Uid tells which option was chosen.
					CommonButtonData commonButtonData = data.Object as CommonButtonData;
					eOptionsList optionId = (eOptionsList)commonButtonData.Uid;
					Device fromDevice = data.Device;

					switch (optionId)
					{
						case eOptionsList.Resume:
							UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
							ContextMgr.RequestContextEnd();
							break;
						case eOptionsList.Substitution:
							HandleSubstitutionClick(fromDevice);
							break;
						case eOptionsList.Options:
							HandleOptionClick(fromDevice);
							break;
						case eOptionsList.QuitGame:
							HandleQuitClick(fromDevice);
							break;
					}
					break;
				case UIEventID.eNavBack:
					UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;	// We don't want to process user input while the transition is happening
					// Back and the mobile resume both re-allow the pause button before ending the
					// context.
					ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;
					ContextMgr.RequestContextEnd();
					break;

				case UIEventID.eMobileOptionResume:
					ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;
					ContextMgr.RequestContextEnd();
					break;

				case UIEventID.eMobileOptionSubstitution:
					// Mobile option events carry the pressing device boxed as an int, converted
					// back to Device here.
					int causingDevice = (int)obj;
					Device substitutionDevice = (Device)causingDevice;
					HandleSubstitutionClick(substitutionDevice);
					break;

				case UIEventID.eMobileOptionOptions:
					int optionsCausingDevice = (int)obj;
					Device optionsDevice = (Device)optionsCausingDevice;
					HandleOptionClick(optionsDevice);
					break;

				case UIEventID.eMobileOptionQuit:
					ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;

					int quitCausingDevice = (int)obj;
					Device quitDevice = (Device)quitCausingDevice;
					HandleQuitClick(quitDevice);
				break;

				default:
					break;
			}
		}

		/// <summary>
		/// Stops menu input and opens the QuitGame reminder popup for the pressing device through
		/// the popup flow manager. It hands the returned transition to the popup feedback
		/// component, which reports the player's answer to OnPopupFeedback after the popup has
		/// left.
		/// </summary>
		private void HandleQuitClick(Device fromDevice)
		{
			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

			PopupTransitionMap.ePopupTransition popupTransitionId = PopupTransitionMap.ePopupTransition.QuitGame;
			GFContextMgr.ContextTransition transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
				(uint)PopupFlowContextMap.eMainContext.Reminder,
				(uint)popupTransitionId,
				fromDevice
				);

			((PauseMenuContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupTransitionId);
		}

		/// <summary>
		/// When the menu is next entered from the Options sub-context, InitScreen puts the focus
		/// back on the Options button.
		/// </summary>
		private void HandleOptionClick(Device fromDevice)
		{
			UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			ContextMgr.RequestContextTransition((uint)PauseMenuContextMap.eSubContext.Options, 0, fromDevice);
		}

		/// <summary>
		/// When substitution timing is not valid nothing happens and menu input stays live.
		/// Otherwise the sub-context depends on the pressing device: the defensive user's device
		/// goes to DoublePitcherSubstitution, any other device to BatterSubstitution.
		/// </summary>
		private void HandleSubstitutionClick(GameFramework.Device fromDevice)
		{
			if (ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming)
			{
				UIScreenFactory.PauseMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

				// Passed as context user data, with the device at index 0 and a player to
				// preselect at index 1 (none here); PlayerSubstitutionComponent and
				// PopContextComponent read this same shape.
				var userData = new object[]
				{
					fromDevice,
					null
				};

				if (fromDevice == GameSetup.GetUserDefense().Device)
				{
					ContextMgr.RequestContextTransition((uint)PauseMenuContextMap.eSubContext.DoublePitcherSubstitution, 0, userData);
				}
				else
				{
					ContextMgr.RequestContextTransition((uint)PauseMenuContextMap.eSubContext.BatterSubstitution, 0, userData);
				}
			}
		}

		/// <summary>
		/// The pause context's UserData must be the device that paused. The substitution button is
		/// left out in Ranked mode. When it is shown, it is locked unless substitution timing is
		/// valid and a pitcher change is possible: on defense the current pitcher must have faced a
		/// batter, and on offense a pitcher at bat needs at least one available pitcher in the
		/// offense lineup.
		/// </summary>
		private void InitScreen()
		{
			Device fromDevice = (Device)Context.UserData;
			Device home = GameSetup.GetUser(TeamSide.Home).Device;
			Device away = GameSetup.GetUser(TeamSide.Away).Device;
			bool isHumanControlling = fromDevice == away || fromDevice == home;
			// A device that is not the home user's device gets the away team.
			eTeam currentUserTeam = fromDevice == GameSetup.GetUser(TeamSide.Home).Device ? GameSetup.GetTeam(TeamSide.Home) : GameSetup.GetTeam(TeamSide.Away);

			UIScreenFactory.PauseMenuViewInstance.SetPauseMenuPanel(fromDevice, currentUserTeam);

			//SET PAUSE MENU BUTTONS
			List<CommonButtonData> buttons = new List<CommonButtonData>();
			buttons.Add(_resumeButtonData);

			if (GameSetup.GameMode != eGameMode.Ranked)
			{
				buttons.Add(_substitutionButtonData);
			}
			bool pitcherSubstitutionIsEnabled = true;
			if (fromDevice == GameSetup.GetUserDefense().Device)
			{
				if (ManagerSingleton<BallGameModel>.Instance.CurrentPitcherHasFacedOneBatter == false)
					pitcherSubstitutionIsEnabled = false;
			}
			else
			{ // fromDevice == offense
				LineupCard offenseLineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
				Runner batter = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
				if (batter != null)
				{
					bool isCurrentBatterAPitcher = batter.GamePlayerData.PlayerData.NaturalPosition.IsPitcher();
					if (isCurrentBatterAPitcher &&
						offenseLineup.GetAvailablePitchers().Count == 0)
					{
						pitcherSubstitutionIsEnabled = false;
					}
				}
			}
			// The lock state is written even in Ranked mode, where the button is not in the list.
			_substitutionButtonData.IsLocked = !(ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming && pitcherSubstitutionIsEnabled);
			buttons.Add(_optionsButtonData);

			buttons.Add(_quitButtonData);
			UIScreenFactory.PauseMenuViewInstance.SetPauseMenu(buttons);

			//SET FOCUS
			int initFocus = 0;
			int previousMenu = (int)ContextMgr.PreviousContextUid;
			switch (previousMenu)
			{
				case (int)PauseMenuContextMap.eSubContext.Options:
					initFocus = GetButtonId(buttons, eOptionsList.Options);
					break;
				case (int)PauseMenuContextMap.eSubContext.DoublePitcherSubstitution:
				case (int)PauseMenuContextMap.eSubContext.BatterSubstitution:
					initFocus = GetButtonId(buttons, eOptionsList.Substitution);
					break;
				default:
					break;
			}
			UIScreenFactory.PauseMenuViewInstance.SetPauseMenuFocus(initFocus);
		}

		/// <summary>
		/// Returns the list index of the first button whose Uid equals the option, or 0 (the first
		/// button, Resume) when none matches, as with Substitution in Ranked mode.
		/// </summary>
		private int GetButtonId(List<CommonButtonData> buttons, eOptionsList buttonType)
		{
			int id = 0;
			for (int i = 0; i < buttons.Count; i++)
			{
				if (buttons[i].Uid == (int)buttonType)
					return i;
			}
			return id;
		}

		/// <summary>
		/// Ends the pause menu if the session ends while it is open.
		/// </summary>
		private void OnSessionEnded()
		{
			ContextMgr.RequestContextEnd();
		}
	}
}
