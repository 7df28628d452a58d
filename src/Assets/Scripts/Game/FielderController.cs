/*
 * Chooses which controller drives one fielder each frame: an AI controller, a user-input
 * controller, or a network controller. A network observer gets only the network controller and
 * subscribes to no events. Otherwise the AI controller always exists, a user controller exists
 * only for a human device, and play starts under AI. Catch, focus, camera and half-inning events
 * then move control between user and AI. Each change of the active controller refreshes the
 * fielder's halo, and Dispose removes the event subscriptions and disposes every controller.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
	public class FielderController : Controller
	{
		#region Private Variables
		private UserFielderController _userController;
		private AiFielderController _aiController;
		private NetworkFielderController _networkController;
		private BaseFielderController __activeController;
		private Device _deviceId;
		private Fielder _fielder;

		#endregion

		public FielderController(Fielder fielder, Device device)
		{
			Fielder = fielder;
			_deviceId = device;

			// On the observer path _aiController stays null, which is why Reset and the
			// event-driven methods return early for observers.
			if (IsNetworkObserver)
			{
				CreateNetworkController();
				__activeController = _networkController;
			}
			else
			{
				// The AI controller is always created so control can fall back to it; the user
				// controller is added only for human devices.
				if (device != Device.Ai)
				{
					CreateUserController();
				}

				CreateAiController();
				__activeController = _aiController;

				ManagerSingleton<BallGameModel>.Instance.OnBallCaught += OnBallCaught;
				ManagerSingleton<BallGameModel>.Instance.OnBallCatchEnded += OnBallCatchEnded;
				ManagerSingleton<BallGameModel>.Instance.OnCatchFailed += OnCatchFailed;
				ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged += OnFocusedFielderChanged;
				ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver += OnHalfInningOver;
				// These subscriptions are removed in Dispose.
				ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
			}
		}

		/// <summary>
		/// Manual fielding combined with Natural mobile controls is reported as Assisted. For
		/// example, a Manual/Natural user gets Assisted, while Manual with any other mobile type
		/// stays Manual.
		/// </summary>
		public static eFielderControlType GetControlType()
		{
			User defensiveUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense();

			if (defensiveUser.Options.FieldingControlType == eFielderControlType.Manual &&
				defensiveUser.Options.MobileControlType == eMobileControlType.Natural)
			{
				return eFielderControlType.Assisted;
			}

			return defensiveUser.Options.FieldingControlType;
		}

		/// <summary>
		/// The setter refreshes the halo only when the controller actually changes; the constructor
		/// writes the backing field directly, so no halo update happens there.
		/// </summary>
		private BaseFielderController ActiveController
		{
			get
			{
				return __activeController;
			}
			set
			{
				if (__activeController != value)
				{
					__activeController = value;
					UpdateHalo();
				}
			}
		}

		public bool UserIsAI { get { return _deviceId == Device.Ai; } }
		public bool AiMode { get { return ActiveController == _aiController; } }
		private bool IsNetworkObserver { get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; } }

		public Fielder Fielder
		{
			get
			{
				return _fielder;
			}
			private set
			{
				_fielder = value;
			}
		}

		/// <summary>
		/// Each singleton is checked with IsValid before its events are unsubscribed.
		/// </summary>
		public override void Dispose()
		{
			if (!IsNetworkObserver)
			{
				if (ManagerSingleton<CameraManager>.IsValid())
				{
					ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
				}
				if (ManagerSingleton<BallGameModel>.IsValid())
				{
					ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged -= OnFocusedFielderChanged;
					ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= OnBallCaught;
					ManagerSingleton<BallGameModel>.Instance.OnBallCatchEnded -= OnBallCatchEnded;
					ManagerSingleton<BallGameModel>.Instance.OnCatchFailed -= OnCatchFailed;
					ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver -= OnHalfInningOver;
				}
			}

			_fielder = null;

			if (_userController != null) { _userController.Dispose(); _userController = null; }
			if (_aiController != null) { _aiController.Dispose(); _aiController = null; }
			if (_networkController != null) { _networkController.Dispose(); _networkController = null; }
		}

		private void CreateUserController() { _userController = new UserFielderController(Fielder, ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main), (int)_deviceId); }

		private void CreateAiController() { _aiController = new AiFielderController(Fielder); }

		private void CreateNetworkController()
		{
			_networkController = new NetworkFielderController(Fielder);
		}

		/// <summary>
		/// The user controller samples the throw button and stick flicks every frame, even while AI
		/// is active, so fast-throw timing is current when control switches.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (_userController != null)
			{
				_userController.UpdateFastThrow();
			}

			ActiveController.Execute(deltaTime);
		}

		public void RequestCatchAtTime(BaseballTrajectory trajectory, CatchInfo catchInfo)
		{
			// Network - Do not want client to start catching on their own
			if (IsNetworkObserver)
			{
				return;
			}

			// Only Manual control hands the fielder to the user when a catch is requested; other
			// control types keep AI until a catch or camera event.
			if (GetControlType() == eFielderControlType.Manual)
			{
				EnableUserControlledFielder(true);
			}
		}

		public override void Reset()
		{
			// Network - Do not want client to start re-setting on their own
			if (IsNetworkObserver)
			{
				return;
			}

			_aiController.Reset();

			if (_userController != null)
			{
				_userController.Reset();
			}


			ActiveController = _aiController;
		}

		/// <summary>
		/// Falls back to AI whenever user control is requested but this fielder has no user
		/// controller.
		/// </summary>
		private void EnableUserControlledFielder(bool enableUserControls)
		{
			if (enableUserControls && _userController != null)
			{
				ActiveController = _userController;
			}
			else
			{
				ActiveController = _aiController;
			}
		}

		private void OnHalfInningOver()
		{
			// Network - Local AI controls only
			if (IsNetworkObserver)
			{
				return;
			}

			EnableUserControlledFielder(false);
		}

		private void OnCameraModeChanged(CameraMode mode)
		{
			if (mode == CameraMode.Fielding)
			{
				// In the fielding camera, Manual control takes over the focused fielder, and any
				// non-Automatic control takes over the fielder holding the ball.
				if ((GetControlType() == eFielderControlType.Manual && Fielder.IsFocused) ||
					(GetControlType() != eFielderControlType.Automatic && Fielder.HasBall))
				{
					EnableUserControlledFielder(true);
				}
			}

			UpdateHalo();
		}

		private void OnFocusedFielderChanged(Player fielder)
		{
			// When focus moves to another fielder while the user controls this one, control goes
			// back to AI; an idle fielder is also reported to the dispatcher as available with no
			// location.
			if (fielder != _fielder && !AiMode)
			{
				EnableUserControlledFielder(false);

				if (Fielder.CurrentAction is Idle)
				{
					ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.OnFielderAvailable(Fielder, eThrowLocation.ke_None);
				}
			}

			UpdateHalo();
		}

		private void OnCatchFailed(Fielder fielder)
		{
			if (fielder == _fielder)
			{
				// The active controller's hook runs before ResetCatch, so it reads the catch data
				// before it is reset.
				ActiveController.OnCatchFailed();
				Fielder.ResetCatch();
			}
		}

		private void OnBallCaught(Fielder fielder, CatchInfo catchInfo)
		{
			if (fielder == _fielder)
			{
				fielder.ResetCatch();

				// A caught ball gives the catcher to the user only in fielding mode and when
				// control is not Automatic.
				if (ManagerSingleton<BallGameModel>.Instance.FieldingMode && GetControlType() != eFielderControlType.Automatic)
				{
					EnableUserControlledFielder(true);
				}
			}
		}

		private void OnBallCatchEnded(Fielder fielder)
		{
			// On Ball Catch Interrupted
			if (fielder == _fielder)
			{
				ActiveController.OnBallCatchEnded();
			}
		}

		private void UpdateHalo()
		{
			// The halo appears only on the focused fielder of a human device in the fielding
			// camera; AiMode is passed so the display can show who is driving.
			bool displayHalo = Fielder.IsFocused &&
							   !UserIsAI &&
							   ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding;
			_fielder.EnableHalo(displayHalo, AiMode);
		}
	}
}
