/*
 * Drives the game's frame loop: Update calls Execute, which, unless paused, advances DeltaTime and
 * CurrentPlayTime and raises OnPreLogic, OnLogic and OnCamera in that order, while LateUpdate
 * raises OnPreRender every frame even when paused. Pause is split into a gameplay flag set by
 * SetPause and two user flags, and OnPauseChanged reports each change with whether it came from
 * the user side. It also owns the seeded SimulationRandom.
 */
namespace Game
{
  using UnityEngine;
  using System;

  public class SimulationManager : ManagerSingleton<SimulationManager>, IExecute
  {
    #region INSPECTOR
    [SerializeField]
    private int _seed;

    [SerializeField]
    private bool _randomSeed = true;
    #endregion // INSPECTOR

    #region PROPERTIES
    public int Seed { get { return _seed; } }
    public SimulationRandom RandomGenerator { get; private set; }

    /// <summary>
    /// Maps NextGlobalFloat onto the range: lower 2, higher 6 and a draw of 0.25 give 2 + 0.25 × 4
    /// = 3.
    /// </summary>
    public float RandomBetweenLimits(float lower, float higher)
    {
      return lower+ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat()*(higher-lower);
    }

    /// <summary>
    /// True for either kind of pause, gameplay or user.
    /// </summary>
    public bool IsPaused
    {
      get
      {
        return _isPaused || IsPausedFromUser;
      }
    }

    public bool IsPausedFromUser
    {
      get
      {
        return _isPausedFromMenu || _isPausedFromXboxGuide;
      }
    }

    public bool IsPausedFromNonMenu
    {
      get
      {
        return _isPaused;
      }
    }

    public float CurrentPlayTime { get; private set; }

    public float DeltaTime { get; private set; }
    #endregion // PROPERTIES

    #region UNITY CALLBACKS
    protected virtual void Update()
    {
      Execute();
    }

    protected virtual void LateUpdate()
    {
      OnPreRender(Time.deltaTime);
    }
    #endregion // UNITY CALLBACKS

    #region MANAGERSINGLETON IMPLEMENTATION
    protected override void Init()
    {
      Application.targetFrameRate = 400;

      if (_randomSeed)
      {
        // Millisecond lies from 0 to 999, so a random seed takes only one of those thousand
        // values.
        _seed = System.DateTime.Now.Millisecond;
      }

      RandomGenerator = new SimulationRandom(_seed);

      base.Init();
    }

    protected override void DoDestroy()
    {
    }
    #endregion // MANAGERSINGLETON IMPLEMENTATION

    #region PRIVATE METHODS
    private void Execute()
    {
      if (!IsPaused)
      {
        DeltaTime = Time.deltaTime;
        CurrentPlayTime += DeltaTime;

        OnPreLogic(DeltaTime);

        // IsPaused is checked again before each later stage, so a pause set by an OnPreLogic or
        // OnLogic handler skips the rest of the frame.
        if (!IsPaused)
        {
          OnLogic(DeltaTime);
        }

        if (!IsPaused)
        {
          OnCamera(DeltaTime);
        }
      }
    }
    #endregion // PRIVATE METHODS

    #region PUBLIC METHODS
    /// <summary>
    /// Raises OnPauseChanged with comeFromMenu false only when the value changes; repeating the
    /// same value does nothing.
    /// </summary>
    public void SetPause(bool pause)
    {
      if (_isPaused != pause)
      {
        _isPaused = pause;

        OnPauseChanged(_isPaused, false);
      }
    }

    /// <summary>
    /// Fires only if the combined user pause changes, so with the other user flag already set,
    /// toggling this one raises nothing.
    /// </summary>
    public void SetPauseMenu(bool pause)
    {
      bool oldIsPausedFromUser = IsPausedFromUser;

      _isPausedFromMenu = pause;

      if(IsPausedFromUser != oldIsPausedFromUser)
      {
        OnPauseChanged(IsPausedFromUser, true);
      }
    }

    /// <summary>
    /// Same rule as SetPauseMenu, applied to the other user flag.
    /// </summary>
    public void SetPauseXboxGuide(bool pause)
    {
      bool oldIsPausedFromUser = IsPausedFromUser;

      _isPausedFromXboxGuide = pause;

      if (IsPausedFromUser != oldIsPausedFromUser)
      {
        OnPauseChanged(IsPausedFromUser, true);
      }
    }

    public void ResetTime()
    {
      CurrentPlayTime = 0;
    }

    /// <summary>
    /// Checks each event's subscriber count against maxRegistration; the default empty lambda
    /// counts as one entry in every invocation list.
    /// </summary>
    public void ValidateRegistration(int maxRegistration)
    {
      DebugUtilities.ValidateDelegateRegistrationCount(OnPreLogic.GetInvocationList(), maxRegistration, "OnPreLogic");
      DebugUtilities.ValidateDelegateRegistrationCount(OnLogic.GetInvocationList(), maxRegistration, "OnLogic");
      DebugUtilities.ValidateDelegateRegistrationCount(OnCamera.GetInvocationList(), maxRegistration, "OnCamera");
      DebugUtilities.ValidateDelegateRegistrationCount(OnPreRender.GetInvocationList(), maxRegistration, "OnPreRender");
      DebugUtilities.ValidateDelegateRegistrationCount(OnPauseChanged.GetInvocationList(), maxRegistration, "OnPauseChanged");
    }
    #endregion // PUBLIC METHODS

    #region EVENTS
    public event OnExecute OnPreLogic = (deltaTime) => { };
    public event OnExecute OnLogic = (deltaTime) => { };
    public event OnExecute OnCamera = (deltaTime) => { };
    public event OnExecute OnPreRender = (deltaTime) => { };
    public event Action<bool, bool> OnPauseChanged = (isPaused, comeFromMenu) => { };
    #endregion // EVENTS

    #region FIELDS
    /// <summary>
    /// Starts paused, so Execute does nothing until SetPause(false) is called.
    /// </summary>
    private bool _isPaused = true;
    private bool _isPausedFromMenu;
    private bool _isPausedFromXboxGuide;
    #endregion // FIELDS
  }
}
