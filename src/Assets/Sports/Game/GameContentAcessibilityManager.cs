/*
 * A singleton holding an IsTrialMode flag that is false after construction and can be inspected
 * through DebugMenuInspect.
 */
namespace Game
{
  using GameFramework;
  using UnityEngine;
  using GameFramework.debug;

  public class GameContentAcessibilityManager : Singleton<GameContentAcessibilityManager>
  {
    #region PUBLIC METHODS
    [DebugMenuInspect("", "")]
    public bool IsTrialMode;
    #endregion // PUBLIC METHODS

    #region CONSTRUCTORS
    public GameContentAcessibilityManager()
    {
      IsTrialMode = false;
    }
    #endregion // CONSTRUCTORS
  }
}
