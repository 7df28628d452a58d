/*
 * Runs stadium cutscenes, here a home-run celebration, on top of the ball game. BallGameModel
 * events drive it: an offense event on a dead ball finds the runner who started at home plate and
 * calls StartCutscene, which arms the matching registered CutsceneInstance with a delay. Update
 * counts the delay down, then PlayCutscene pauses the simulation, switches the camera and starts
 * effects, and from the next frame Execute runs each frame. On completion a screen wipe is
 * requested, and the wipe callbacks unpause the simulation, then stop effects and clear the
 * current cutscene. In online games, starts and grand-slam choices are sent to the other peers by
 * RPC.
 */
namespace Game
{
  using ProtoBuf;
  using UnityEngine;
  using System;
  using System.Collections.Generic;
  using Kernys.Bson;

  public class CutsceneManager : ManagerSingleton<CutsceneManager>
  {
    #region CONSTANTS
    /// <summary>
    /// Seconds between a home run being detected and the cutscene starting; it is counted down in
    /// Update.
    /// </summary>
    private const float DelayBeforePlayingCutscene = 0.4f;
    /// <summary>
    /// Passed to CameraManager.ChangeMode when the cutscene begins.
    /// </summary>
    private const float DelayBeforeEnableCutsceneCamera = 0.2f;
    #endregion

    #region INSPECTOR
    /// <summary>
    /// When false, home runs hit while the user's offense is on an Ai device get no cutscene.
    /// </summary>
    [SerializeField]
    private bool _playCutsceneOnAi;
    #endregion

    #region CLASS OWNED VARIABLES
    /// <summary>
    /// Filled by AddCutscene and searched by CutsceneType in StartCutscene.
    /// </summary>
    private List<CutsceneInstance> _cutsceneList;
    private CutsceneCameraObjectToFollow _cameraObjectJointToFollow;
    private CutsceneBall _cutsceneBall;
    private CutsceneStadium _cutsceneStadium;
    private Runner _playerInCutscene;
    /// <summary>
    /// Set by StartCutscene and cleared when the closing wipe ends; OnPlayReset,
    /// OnScreenWipeAnimationCB and OnPauseChanged act only while it is non-null.
    /// </summary>
    private CutsceneInstance _currentCutscene;
    /// <summary>
    /// True from StartCutscene until CutsceneCompleted, and gates all work in Update.
    /// </summary>
    private bool _isCutseneRunning;
    /// <summary>
    /// Seconds left before PlayCutscene; zero or less means playback has started.
    /// </summary>
    private float _currentDelayToPlayCutscene;
    /// <summary>
    /// When set, the wipe callback requests the Outro wipe at once, as it does during an outro.
    /// </summary>
    private bool _playingCutseneUsingDebugMenu;
    private bool _isOutroStart;
    /// <summary>
    /// Set only when a home run is hit with three runners on base, and cleared when the cutscene
    /// completes.
    /// </summary>
    private bool _isGranSlam;
    #endregion

    #region PROPERTIES
    public CutsceneCameraObjectToFollow CameraObjectJointToFollow
    {
      get
      {
        return _cameraObjectJointToFollow;
      }
      set
      {
        _cameraObjectJointToFollow = value;
      }
    }

    public CutsceneBall CutsceneBall
    {
      get
      {
        return _cutsceneBall;
      }
      set
      {
        _cutsceneBall = value;
      }
    }

    public CutsceneStadium CutsceneStadium
    {
      get
      {
        return _cutsceneStadium;
      }
      set
      {
        _cutsceneStadium = value;
      }
    }

    public Runner PlayerInCutscene
    {
      get
      {
        return _playerInCutscene;
      }
      set
      {
        _playerInCutscene = value;
      }
    }

    public bool IsGranSlam
    {
      get
      {
        return _isGranSlam;
      }
    }
    #endregion

    #region PUBLIC OVERRIDDEN METHODS
    #endregion // PUBLIC OVERRIDDEN METHODS

    #region PROTECTED OVERRIDDEN METHODS

    /// <summary>
    /// Creates the list and subscribes to BallGameModel and SimulationManager events;
    /// OnUnsetupCompleted removes the same subscriptions.
    /// </summary>
    protected override void Init()
    {
      _isCutseneRunning = false;
      _playingCutseneUsingDebugMenu = false;
      _isOutroStart = false;
      _isGranSlam = false;
      _cutsceneList = new List<CutsceneInstance>();
      // Register Events
      ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent += OnOffenseEvent;
      ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
      ManagerSingleton<BallGameModel>.Instance.OnScreenWipeAnimationCB += OnScreenWipeAnimationCB;
      ManagerSingleton<BallGameModel>.Instance.OnOutroStarted += OnOutroStarted;
      ManagerSingleton<BallGameModel>.Instance.OnOutroDone += OnOutroDone;
      ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted += OnUnsetupCompleted;
      ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;
    }

    /// <summary>
    /// Event subscriptions are not touched here; OnUnsetupCompleted removes them.
    /// </summary>
    protected override void DoDestroy()
    {
      // Explicitly set all to null to help the GC clean up faster
      _cutsceneList = null;
      _cameraObjectJointToFollow = null;
      _cutsceneBall = null;
      _cutsceneStadium = null;
      _playerInCutscene = null;
      _currentCutscene = null;
      _isCutseneRunning = false;
      _playingCutseneUsingDebugMenu = false;
      _isOutroStart = false;
    }

    // Unregister events
    private void OnUnsetupCompleted()
    {
      // Each manager is checked with IsValid before its events are unsubscribed.
      if (ManagerSingleton<BallGameModel>.IsValid())
      {
        ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent -= OnOffenseEvent;
        ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
        ManagerSingleton<BallGameModel>.Instance.OnScreenWipeAnimationCB -= OnScreenWipeAnimationCB;
        ManagerSingleton<BallGameModel>.Instance.OnOutroStarted -= OnOutroStarted;
        ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted -= OnUnsetupCompleted;
        ManagerSingleton<BallGameModel>.Instance.OnOutroDone -= OnOutroDone;
      }
      if (ManagerSingleton<SimulationManager>.IsValid())
      {
        ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
      }
    }
    #endregion // PROTECTED OVERRIDDEN METHODS


    #region UNITY CALLBACKS
    private void Update()
    {
      // If games is paused, update the cutscene using the deltaTime and the timeScale
      if (_isCutseneRunning && !ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser)
      {
        // Only IsPausedFromUser is tested, so a menu or guide pause freezes both the countdown and
        // playback, while the SetPause(true) done in PlayCutscene does not. With the 0.4 s delay
        // at 60 fps, about 24 frames count down; the frame that reaches zero only calls
        // PlayCutscene, and Execute begins on the next frame.
        if (_currentDelayToPlayCutscene <= 0f)
        {
          _currentCutscene.Execute();
        }
        else
        {
          _currentDelayToPlayCutscene -= Time.deltaTime;
          if (_currentDelayToPlayCutscene <= 0f)
          {
            PlayCutscene();
          }
        }

        // When game is paused the camera manager do not execute the camera animation to avoid a strange bug
        // when switching camera during pause. We have to execute it manually during the corresponding cutscene.
        Camera cutsceneCamera = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Cutscene);
        if(!cutsceneCamera.enabled)
        {
          ManagerSingleton<CameraManager>.Instance.Execute(Time.deltaTime);
        }
      }
    }
    #endregion // UNITY CALLBACKS

    #region PUBLIC METHODS
    /// <summary>
    /// Adds an instance to the list searched by StartCutscene; duplicates are not checked.
    /// </summary>
    public void AddCutscene(CutsceneInstance cutscene)
    {
      _cutsceneList.Add(cutscene);
    }

    /// <summary>
    /// Arms each registered instance whose type matches; if several match, the last becomes current
    /// and each gets the completion handler. A delay of zero or less plays at once, and an unknown
    /// type changes nothing. In online games the runner's networkView relays the call, so
    /// playerInCutscene must not be null there.
    /// </summary>
    public void StartCutscene(CutsceneType cutsceneType, Runner playerInCutscene, float delayToPlayCutscene, bool usingDebugMenu)
    {
      if(MultiplayerManager.IsOnlineGame && !playerInCutscene.IsNetworkObserver)
      {
        playerInCutscene.networkView.RPC("RPC_StartCutscene", RPCMode.Others, (int)cutsceneType, delayToPlayCutscene, usingDebugMenu);
      }

      foreach(CutsceneInstance cutscene in _cutsceneList)
      {
        if (cutscene.CutsceneType == cutsceneType)
        {
          _playingCutseneUsingDebugMenu = usingDebugMenu;
          _isCutseneRunning = true;
          _currentCutscene = cutscene;
          _playerInCutscene = playerInCutscene;
          _currentDelayToPlayCutscene = delayToPlayCutscene;

          if (_currentDelayToPlayCutscene <= 0f)
          {
            PlayCutscene();
          }

          // Register to the event
          _currentCutscene.OnCutsceneCompleted += CutsceneCompleted;
        }
      }
    }

    #region EVENTS
    /// <summary>
    /// Called by the instance when it finishes: unsubscribes, stops Update's work, hides the
    /// cutscene ball and requests an Intro wipe. _currentCutscene stays set so
    /// OnScreenWipeAnimationCB still acts on the following wipe callbacks. CutsceneBall must have
    /// been set.
    /// </summary>
    public void CutsceneCompleted(CutsceneType cutsceneType)
    {
      if (_currentCutscene != null)
      {
        // Remove the listener
        _currentCutscene.OnCutsceneCompleted -= CutsceneCompleted;
      }

      _isGranSlam = false;
      _isCutseneRunning = false;
      _cutsceneBall.EnableBall(false);

      // Do outro Wipe
      ManagerSingleton<BallGameModel>.Instance.DispatchEnableScreenWipeCB(true, eWipeState.Intro, false);
    }
    #endregion
    #endregion // PUBLIC METHODS

    #region PRIVATE METHODS
    /// <summary>
    /// SetPause(true) raises OnPauseChanged with comeFromMenu false, which OnPauseChanged here
    /// ignores. The followed joint, ball, runner and stadium must be set beforehand, as they are
    /// handed straight to the instance.
    /// </summary>
    private void PlayCutscene()
    {
      StartInitialEmitter();
      EnableFlameAnimatedTexture(true);
      ManagerSingleton<SimulationManager>.Instance.SetPause(true);
      ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Cutscene, DelayBeforeEnableCutsceneCamera);
      _currentCutscene.StartCutscene(CameraObjectJointToFollow, this.CutsceneBall, _playerInCutscene, this.CutsceneStadium);
    }

    #region EVENTS
    /// <summary>
    /// Acts only outside the outro, outside Demo mode and once the ball is dead, and skips when the
    /// user's offense is Ai and _playCutsceneOnAi is off. HomeRun is the only event handled.
    /// </summary>
    private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
    {
      if (!_isOutroStart)
      {
        bool playCutsceneOnAi = true;
        if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device == GameFramework.Device.Ai && !_playCutsceneOnAi)
        {
          playCutsceneOnAi = false;
        }

        if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo &&
          playCutsceneOnAi &&
          ManagerSingleton<BallGameModel>.Instance.IsBallDead)
        {
          // The batted-in runner whose StartBase is home plate is used; if several match the last
          // wins, and if none does, null is passed on.
          Runner homePlateRunner = null;
          for (int index = 0; index < ManagerSingleton<BallGameModel>.Instance.RunnerCollection.BattedInRunners.Count; ++index)
          {
            Runner runnerTemp = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.BattedInRunners[index];
            if (runnerTemp.StartBase.BaseType == eBaseType.ke_HomePlate)
            {
              homePlateRunner = runnerTemp;
            }
          }

          switch (offenseEvent)
          {
            case eOffenseEvent.HomeRun:
              ManagerSingleton<AudioScripts>.Instance.MusicHomeRun.Play();
              ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop();

              // Three runners on base marks a grand slam, which swaps the stadium's home-run
              // objects for the grand-slam set; both branches start the same HomeRun cutscene.
              if (runnersOnBase == 3)
              {
                _isGranSlam = true;
                EnableGranSlamObject(true);
                ManagerSingleton<CutsceneManager>.Instance.StartCutscene(CutsceneType.HomeRun, homePlateRunner, DelayBeforePlayingCutscene, false);
              }
              else
              {
                _isGranSlam = false;
                EnableGranSlamObject(false);
                ManagerSingleton<CutsceneManager>.Instance.StartCutscene(CutsceneType.HomeRun, homePlateRunner, DelayBeforePlayingCutscene, false);
              }
              break;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Shows one object set and hides the other; online, a non-observer relays the choice through
    /// the CameraManager's networkView.
    /// </summary>
    public void EnableGranSlamObject(bool aGranSlam)
    {
      if(MultiplayerManager.IsOnlineGame && !ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
      {
        ManagerSingleton<CameraManager>.Instance.networkView.RPC("RPC_CutsceneManager_EnableGranSlamObject", RPCMode.Others, aGranSlam);
      }

      foreach (GameObject cutsceneHomeRunObject in _cutsceneStadium.CutsceneHomeRunObject)
      {
        cutsceneHomeRunObject.SetActive(!aGranSlam);
      }

      foreach (GameObject cutsceneGranSlamObject in _cutsceneStadium.CutsceneGranSlamObject)
      {
        cutsceneGranSlamObject.SetActive(aGranSlam);
      }
    }

    /// <summary>
    /// Toggles each AnimateTiledTexture component and its GameObject together.
    /// </summary>
    public void EnableFlameAnimatedTexture(bool aEnable)
    {
      foreach (AnimateTiledTexture cutsceneAnimateObjectL in _cutsceneStadium.CutsceneAnimateTiledObject)
      {
        cutsceneAnimateObjectL.enabled = aEnable;
        cutsceneAnimateObjectL.gameObject.SetActive(aEnable);
      }
    }

    /// <summary>
    /// Requests the Outro wipe only while a cutscene is current; OnScreenWipeAnimationCB also calls
    /// this.
    /// </summary>
    public void OnPlayReset(bool newHalfInning, bool newBatter)
    {
      if (_currentCutscene != null)
      {
        ManagerSingleton<BallGameModel>.Instance.DispatchEnableScreenWipeCB(true, eWipeState.Outro, false);
      }
    }

    /// <summary>
    /// When aEndCB is false, the simulation is unpaused, and during an outro or a debug-menu
    /// cutscene the Outro wipe is requested at once. When true, effects stop, the current cutscene
    /// is cleared so later resets and wipes are ignored here, and an Empty wipe is dispatched.
    /// </summary>
    public void OnScreenWipeAnimationCB(bool aEndCB)
    {
      if(_currentCutscene != null)
      {
        if(!aEndCB)
        {
          ManagerSingleton<SimulationManager>.Instance.SetPause(false);
          if (_isOutroStart || _playingCutseneUsingDebugMenu)
          {
            OnPlayReset(false, false);
          }
        }
        else
        {
          EnableFlameAnimatedTexture(false);
          StopAllEmitter();
          _currentCutscene = null;
          ManagerSingleton<BallGameModel>.Instance.DispatchEnableScreenWipeCB(false, eWipeState.Empty, false);
        }
      }
    }

    /// <summary>
    /// Only the other-FX emitters are started here; each listed object needs a ParticleSystem,
    /// since GetComponent's result is used directly.
    /// </summary>
    private void StartInitialEmitter()
    {
      foreach (GameObject otherFXObject in _cutsceneStadium.CutsceneOtherFXObjectList)
      {
        ParticleSystem otherEmitter = otherFXObject.GetComponent<ParticleSystem>();
        otherEmitter.Play();
      }
    }

    /// <summary>
    /// Stop is followed by Clear so particles already emitted disappear as well.
    /// </summary>
    private void StopAllEmitter()
    {
      foreach (GameObject fireworkFXObjectL in _cutsceneStadium.CutsceneFireworkObjectList)
      {
        ParticleSystem[] allEmitter = fireworkFXObjectL.GetComponentsInChildren<ParticleSystem>();
        for (int index = 0; index < allEmitter.Length; ++index)
        {
          allEmitter[index].Stop();
          allEmitter[index].Clear();
        }
      }

      foreach (GameObject otherFXObject in _cutsceneStadium.CutsceneOtherFXObjectList)
      {
        ParticleSystem otherEmitter = otherFXObject.GetComponent<ParticleSystem>();
        otherEmitter.Stop();
        otherEmitter.Clear();
      }
    }

    /// <summary>
    /// Reacts only to menu-side pauses while a cutscene is current: on pause, playing emitters are
    /// paused; on resume, paused emitters play again, and all audio follows the same state.
    /// </summary>
    private void OnPauseChanged(bool paused, bool comeFromPauseMenu)
    {
      if (_currentCutscene != null && comeFromPauseMenu)
      {
        // Pause the tiled texture animation
        foreach (AnimateTiledTexture TiledTextureList in _cutsceneStadium.CutsceneAnimateTiledObject)
        {
          TiledTextureList.IsPause = paused;
        }

        // Pause or resume firework particle
        foreach (GameObject fireworkFXObjectL in _cutsceneStadium.CutsceneFireworkObjectList)
        {
          ParticleSystem[] allEmitter = fireworkFXObjectL.GetComponentsInChildren<ParticleSystem>();
          for (int index = 0; index < allEmitter.Length; ++index)
          {
            if(allEmitter[index].isPlaying)
            {
              allEmitter[index].Pause();
            }
            else if (allEmitter[index].isPaused && !paused)
            {
              allEmitter[index].Play();
            }
          }
        }

        // Pause or resume other particle
        foreach (GameObject otherFXObject in _cutsceneStadium.CutsceneOtherFXObjectList)
        {
          ParticleSystem otherEmitter = otherFXObject.GetComponent<ParticleSystem>();
          if (otherEmitter.isPlaying)
          {
            otherEmitter.Pause();
          }
          else if (otherEmitter.isPaused && !paused)
          {
            otherEmitter.Play();
          }
        }

        // Pause/Resume All Audio
        if (paused)
        {
          AudioController.PauseAll();
        }
        else
        {
          AudioController.UnpauseAll();
        }
      }
    }

    /// <summary>
    /// While set, new home-run cutscenes are blocked and the wipe callback requests the Outro wipe
    /// straight away.
    /// </summary>
    private void OnOutroStarted()
    {
      _isOutroStart = true;
    }

    private void OnOutroDone()
    {
      _isOutroStart = false;
    }
    #endregion // PRIVATE METHODS
  }
}
