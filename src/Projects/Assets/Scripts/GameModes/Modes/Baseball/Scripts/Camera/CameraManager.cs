/*
 * Owns the baseball cameras. Init instantiates the camera prefab and indexes its main, first-base,
 * third-base and cutscene cameras by object name. Once the game model reports setup complete, it
 * subscribes to the simulation's camera tick and to fielding and outro events. Mode changes go
 * through ChangeMode, which either applies at once or queues a timed task that Execute advances
 * each tick. In online play the applying side also sends the change to other peers by RPC. The
 * same network view syncs the main camera transform and relays HUD updates.
 */
using System;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
	
	public class CameraManager : ManagerSingleton<global::Game.CameraManager>, IDisposable
	{
		public enum CameraInstance
		{
			Main,
			FirstBase,
			ThirdBase,
			Cutscene
		}

		public delegate void CameraModeChanged(CameraMode mode);
		
		public delegate void SideCameraChange(bool firstBaseCameraActive, bool thirdBaseCameraActive);

        /// <summary>
        /// Filled by Init; the four index fields below point into it and stay 0 for any name the
        /// prefab does not contain.
        /// </summary>
        private Camera[] _cameraList;

        private uint      _mainCameraIndex      = 0;
        private uint      _firstBaseCameraIndex = 0;
        private uint      _thirdBaseCameraIndex = 0;
        private uint      _cutsceneCameraIndex  = 0;
								 
		private MainCamera _mainCameraComponent;

        [SerializeField]
        private GameObject _cameraContainerPrefab;

        [SerializeField]
        private CameraConstants _cameraConstants;

        public CameraConstants CameraConstants { get { return _cameraConstants; } }

		public CameraMode CurrentMode { get { return _mainCameraComponent.CurrentMode;} }
		
		public event CameraModeChanged OnCameraModeChanged = (a) => {};
		public event SideCameraChange OnSideCameraChange = (a, b) => {};

		public event System.Action OnPostCamera = () => { };

		/// <summary>
		/// Holds at most one pending delayed mode change; a new delayed change replaces it, and
		/// Execute drops it once it succeeds.
		/// </summary>
		private Task task;

		[DebugMenuInspect("", "")]
		bool _isShowingBack = true;

		[DebugMenuInspect("", "")]
		private eDefensePosition _currentPlayer = eDefensePosition.ke_None;
		
        protected override void Init()
        {
			// Only the setup event is hooked here; ticking and gameplay hooks wait for
			// OnSetupCompleted.
			ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += this.OnSetupCompleted;
			
            // Create cameras from prefab
            _cameraList = (Instantiate(this._cameraContainerPrefab) as GameObject).GetComponentsInChildren<Camera>();
            
            // Get main camera
            for(uint i = 0; i < _cameraList.Length; i++)
            {
                // Every camera starts enabled, then the side and cutscene cameras are switched
                // off, leaving the main camera and any other camera on.
                _cameraList[i].enabled = true;
                // Names must match the prefab's child objects exactly.
                if(_cameraList[i].name == "MainCamera")
                {
                    _mainCameraIndex = i;

                    _mainCameraComponent = _cameraList[i].GetComponent<MainCamera>();
                }
                else if(_cameraList[i].name == "FirstBaseCamera")
                {
                    _cameraList[i].enabled = false;
                    _firstBaseCameraIndex = i;
                }
                else if(_cameraList[i].name == "ThirdBaseCamera")
                {
                    _cameraList[i].enabled = false;
                    _thirdBaseCameraIndex = i;
                }
                else if(_cameraList[i].name == "CutsceneCamera")
                {
                    _cameraList[i].enabled = false;
                    _cutsceneCameraIndex = i;
                }
            }
		}

        public void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled -= this.OnFieldingModeEnabled;
			ManagerSingleton<SimulationManager>.Instance.OnCamera -= this.Execute;
            ManagerSingleton<BallGameModel>.Instance.OnOutroStarted -= this.OnOutroStarted;
			_mainCameraComponent.Dispose();
        }

        private void OnSetupCompleted()
		{
			// From here on, Execute runs on every camera tick of the simulation.
			ManagerSingleton<SimulationManager>.Instance.OnCamera += this.Execute;
			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled += this.OnFieldingModeEnabled;
            ManagerSingleton<BallGameModel>.Instance.OnOutroStarted += this.OnOutroStarted;
        }
		
		protected override void DoDestroy()
		{
			// Each singleton is checked with IsValid before unsubscribing from it.
			if (ManagerSingleton<BallGameModel>.IsValid())
            {
				ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled -= this.OnFieldingModeEnabled;
				ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= this.OnSetupCompleted;
			}

			if (ManagerSingleton<SimulationManager>.IsValid())
            {
				ManagerSingleton<SimulationManager>.Instance.OnCamera -= this.Execute;
            }
			
			base.DoDestroy();
		}

        public void Execute(float deltaTime)
        {
			// Order per tick: main camera movement first, then the pending mode-change task, then
			// OnPostCamera, so listeners see this tick's final camera state.
			_mainCameraComponent.Execute(deltaTime);

			if(task != null)
			{
				Task.Status status = task.Execute(deltaTime);

				// Any status other than Succeeded keeps the task for the next tick.
				if(status == Task.Status.Succeeded)
				{
					task = null;
				}
			}
			
			OnPostCamera();
        }
		
		public Camera GetCamera(CameraInstance camera)
		{
            // An unrecognised value falls through to index 0.
            uint index = 0;
			switch(camera)
			{
			case CameraInstance.Main:
				index = _mainCameraIndex;
				break;
			case CameraInstance.FirstBase:
				index = _firstBaseCameraIndex;
				break;
			case CameraInstance.ThirdBase:
				index = _thirdBaseCameraIndex;
				break;
			case CameraInstance.Cutscene:
				index = _cutsceneCameraIndex;
				break;
			default:
				break;
			}
            return _cameraList[index];
        }
		
		/// <summary>
		/// A forceDelay of -1 means no override. Example: Bat to Fielding with -1 waits
		/// CameraConstants.BattingToFieldingDelay, and with 0.5 waits 0.5 s; Fielding to Bat works
		/// the same with FieldingToBattingDelay. A cutscene honours only an explicit forceDelay.
		/// Every other transition ignores forceDelay and applies at once. Asking for the current
		/// mode does nothing.
		/// </summary>
		public void ChangeMode(CameraMode mode, float forceDelay)
        {
			float delay = 0f;
			CameraMode oldMode = _mainCameraComponent.CurrentMode;
			if(oldMode != mode)
            {
                if(oldMode == CameraMode.Bat && mode == CameraMode.Fielding)
                {
                    if(forceDelay != -1f)
                    {
                        delay = forceDelay;
                    }
                    else
                    {
                        delay = CameraConstants.BattingToFieldingDelay;
                    }
                }
                else if(oldMode == CameraMode.Fielding && mode == CameraMode.Bat)
                {
                    if(forceDelay != -1f)
                    {
                        delay = forceDelay;
                    }
                    else
                    {
                        delay = CameraConstants.FieldingToBattingDelay;
                    }
                }
                else if(mode == CameraMode.Cutscene && forceDelay != -1f)
                {
                    delay = forceDelay;
                }
                
				// A zero delay, including a forced 0, applies immediately instead of scheduling a
				// task.
				if(delay == 0f)
				{
					DoChangeMode(mode);
				}
				else
				{
					// The timer runs out first, then the delegate applies the mode requested in
					// this call.
					task = new TaskSequence(
						new Task[] {
							new TimerTask(delay, false),
							new DelegateTask(() => {DoChangeMode(mode);})
						}
					);
				}
			}
		}

        /// <summary>
        /// Only the first- and third-base cameras are handled; other throw locations are ignored.
        /// The event fires only when a camera's enabled state actually changes, and it carries both
        /// cameras' current states.
        /// </summary>
        public void SetSideCameraActive(eThrowLocation aBase, bool isActive)
        {
            bool changed = false;
            Camera firstBaseCamera = _cameraList[_firstBaseCameraIndex];
            Camera thirdBaseCamera = _cameraList[_thirdBaseCameraIndex];

            if(aBase == eThrowLocation.ke_FirstBase)
            {
                if(firstBaseCamera.enabled != isActive)
                {
                    firstBaseCamera.enabled = isActive;
                    changed = true;
                }
            }
            else if(aBase == eThrowLocation.ke_ThirdBase)
            {
                if(thirdBaseCamera.enabled != isActive)
                {
                    thirdBaseCamera.enabled = isActive;
                    changed = true;
                }
            }

            if(changed)
            {
                OnSideCameraChange(firstBaseCamera.enabled, thirdBaseCamera.enabled);
            }
        }

        /// <summary>
        /// Returns false for any location other than first or third base.
        /// </summary>
        public bool IsSideCameraActive(eThrowLocation aBase)
        {
            bool active = false;
            if(aBase == eThrowLocation.ke_FirstBase)
            {
                active = _cameraList[_firstBaseCameraIndex].enabled;
            }
            else if(aBase == eThrowLocation.ke_ThirdBase)
            {
                active = _cameraList[_thirdBaseCameraIndex].enabled;
            }
            
            return active;
        }

        /// <summary>
        /// Turns off whichever side cameras are on when the outro begins, raising the side-camera
        /// event for each one switched off.
        /// </summary>
        private void OnOutroStarted()
        {
            if(IsSideCameraActive(eThrowLocation.ke_FirstBase))
            {
                SetSideCameraActive(eThrowLocation.ke_FirstBase, false);
            }

            if(IsSideCameraActive(eThrowLocation.ke_ThirdBase))
            {
                SetSideCameraActive(eThrowLocation.ke_ThirdBase, false);
            }
        }

        /// <summary>
        /// Applies a mode locally without networking. The cutscene camera is on only in Cutscene
        /// mode, the main camera is updated next, and listeners are told last so they see the new
        /// CurrentMode.
        /// </summary>
        private void _DoChangeMode(CameraMode mode)
        {
            // Toggle Cutscene camera
            _cameraList[_cutsceneCameraIndex].enabled = (CameraMode.Cutscene == mode);

            // Update Main camera
            _mainCameraComponent.ChangeMode(mode);

            OnCameraModeChanged(mode);
        }

		private void DoChangeMode(CameraMode mode)
		{
			// Online, the side that is not an observer forwards the mode as an int to the other
			// peers, which apply it through RPC_DoChangeMode. Offline, or as an observer, the
			// change is only local.
			if(MultiplayerManager.IsOnlineGame && !IsNetworkObserver)
			{
				networkView.RPC(
					"RPC_DoChangeMode",
                    RPCMode.Others,
				    (int)mode
				);
			}
			
			_DoChangeMode(mode);
		}
		
		/// <summary>
		/// Entry point for the remote call; the int is cast back to CameraMode, so both peers must
		/// share the enum's values.
		/// </summary>
		[RPC]
        private void RPC_DoChangeMode(int mode)
        {
			_DoChangeMode((CameraMode)mode);
		}
		
		/// <summary>
		/// Fielding mode on selects the fielding camera and off selects the batting camera, passing
		/// the model's delay through as forceDelay.
		/// </summary>
		private void OnFieldingModeEnabled(bool enabled, float delay)
		{
			if(enabled)
			{
				ChangeMode(CameraMode.Fielding, delay);
			}
			else
			{
				ChangeMode(CameraMode.Bat, delay);
			}
		}
		
		protected override void Awake() {
			base.Awake();

			// Group 2 is the group whose sending OnSetNetworkViewIDBarrier turns on.
			networkView.group = 2;
		}
		
		public bool IsNetworkObserver {
			get {
				return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver;
			}
		}
		
		/// <summary>
		/// Assigns the shared view ID, then waits on the SetCameraViewID barrier; its callback
		/// enables sending for group 2.
		/// </summary>
		public void SetNetworkViewID(NetworkViewID viewID)
		{
			networkView.viewID = viewID;
			
			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.SetCameraViewID, OnSetNetworkViewIDBarrier, null);
		}
        
		private void OnSetNetworkViewIDBarrier(object data)
		{
			Network.SetSendingEnabled(2, true);
        }
		
		/// <summary>
		/// The writer sends position then rotation, and the reader reads them in the same order, so
		/// the two branches must stay in step. The receiver overwrites its main camera transform
		/// with the values.
		/// </summary>
		private void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
		{
			if(stream.isWriting)
			{
				Vector3 position = _mainCameraComponent.GetPosition();
				stream.Serialize(ref position);

				Quaternion rotation = _mainCameraComponent.GetRotation();
				stream.Serialize(ref rotation);
			}
			else
			{
				Vector3 position = Vector3.zero;
				stream.Serialize(ref position);
				_mainCameraComponent.SetPosition(position);

				Quaternion rotation = Quaternion.identity;
				stream.Serialize(ref rotation);
				_mainCameraComponent.SetRotation(rotation);
			}
		}

		// Begin RPC calls
		
		[RPC]
		private void RPC_CutsceneManager_EnableGranSlamObject(bool granSlam)
		{
			ManagerSingleton<CutsceneManager>.Instance.EnableGranSlamObject(granSlam);
		}
		
		/// <summary>
		/// This and the following relays run on the receiving peer and pass their values to the
		/// local HUD, casting int counts to uint first.
		/// </summary>
		[RPC]
		private void RPC_HUDView_SetBatterBallScore(int ballScore)
		{
			UIScreenFactory.HUDMenuViewInstance.SetBatterBallScore((uint)ballScore);
		}
				
		[RPC]
		private void RPC_HUDView_SetBatterStrikeScore(int strikeScore)
		{
			UIScreenFactory.HUDMenuViewInstance.SetBatterStrikeScore((uint)strikeScore);
		}
				
		[RPC]
		private void RPC_HUDView_SetTeamRunScore(int teamScore, bool isHomeTeam)
		{
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)teamScore, isHomeTeam);
		}
				
		[RPC]
		private void RPC_HUDView_SetScorePanelVisibility(bool isVisible)
		{
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelVisibility(isVisible);
		}
				
		[RPC]
		private void RPC_HUDView_SetInningCount(int teamScore, bool isHomeTeam)
		{
			UIScreenFactory.HUDMenuViewInstance.SetInningCount((uint)teamScore, isHomeTeam);
		}
				
		[RPC]
		private void RPC_HUDView_SetPitchSpeed(string speed)
		{
			UIScreenFactory.HUDMenuViewInstance.SetPitchSpeed(speed);
		}
				
		[RPC]
		private void RPC_HUDView_SetScorePanelKBoxVisibility(bool isVisible)
		{
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelKBoxVisibility(isVisible);
		}
				
		[RPC]
		private void RPC_HUDView_SetOutCount(int count)
		{
			UIScreenFactory.HUDMenuViewInstance.SetOutCount(count);
		}
				
		[RPC]
		private void RPC_HUDView_SetScoreUpdaterVisibility(bool isVisible, bool justHitHomeRun)
		{
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility(isVisible, justHitHomeRun);
		}
	
		[DebugMenuInvoke("Toggle foul lines")]
		private void Toggle()
		{
			FoulBallLinesRenderer fb = _mainCameraComponent.gameObject.GetComponent<FoulBallLinesRenderer>();
			fb.enabled = !fb.enabled;
		}

		[DebugMenuInvoke("Move camera On players")]
		private void SetCameraOnNextPlayer()
		{
			// Steps to the next defensive position; PlaceCameraOnPlayer resets to ke_None once the
			// value leaves 0 to 8.
			_currentPlayer += 1;
            PlaceCameraOnPlayer();
		}

		private void PlaceCameraOnPlayer()
		{
			Camera camera = ManagerSingleton<global::Game.CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
			// Only positions 0 to 8 are treated as fielders; any other value resets the debug view
			// and returns to the batting camera immediately.
			if((int)_currentPlayer < 9 && (int)_currentPlayer > -1)
			{
				Vector3 pos = ManagerSingleton<BallGameModel>.Instance.GetFielder(_currentPlayer).GetPosition();
				Vector3 forward = ManagerSingleton<BallGameModel>.Instance.GetFielder(_currentPlayer).GetTransform().forward;
				Vector3 look = ManagerSingleton<BallGameModel>.Instance.GetFielder(_currentPlayer).GetRotation().eulerAngles;

				// Behind view: 4 units back along the fielder's facing on the ground plane, 4 up,
				// and pitched 35 degrees further down. Front view: 2 units ahead, 2 up for the
				// pitcher or 1.5 for others, turned 180 degrees to face the fielder and pitched 5
				// degrees down.
				if(_isShowingBack == true)
				{
					camera.GetComponent<MainCamera>().SetPosition(new Vector3(pos.x-4*forward.x,pos.y + 4, pos.z-4*forward.z));
					camera.GetComponent<MainCamera>().SetRotation(Quaternion.Euler(look.x + 35,look.y,look.z));
				}
				else
				{
                    if(_currentPlayer == eDefensePosition.ke_Pitcher)
                    {
                        camera.GetComponent<MainCamera>().SetPosition(new Vector3(pos.x+2*forward.x,pos.y + 2, pos.z+2*forward.z));
                    }
                    else
                    {
                        camera.GetComponent<MainCamera>().SetPosition(new Vector3(pos.x+2*forward.x,pos.y + 1.5f, pos.z+2*forward.z));
                    }
					camera.GetComponent<MainCamera>().SetRotation(Quaternion.Euler(look.x + 5,look.y + 180,look.z));
				}
			}
			else
			{
				_currentPlayer = eDefensePosition.ke_None;
				ManagerSingleton<global::Game.CameraManager>.Instance.ChangeMode(CameraMode.Bat,0f);
			}
		}
		
		[DebugMenuInvoke("Switch view side of players")]
		private void switchPlayerSide()
		{
			// Flips between the behind and front views and re-places the camera on the current
			// fielder.
			_isShowingBack = !_isShowingBack;
			PlaceCameraOnPlayer();
		}
    }
}
