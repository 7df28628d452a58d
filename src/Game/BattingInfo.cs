/*
 * Groups the bat contact result and the AI batter data; DebugInfo creates one instance for the
 * debug menu.
 */
using GameFramework.debug;

namespace Game
{
  public class BattingInfo
  {
    [DebugMenuInspect( "HitType" )]
    public BatHitInfo BatHitInfo
    {
      get;
      set;
    }

    [DebugMenuInspect( "HitType" )]
    public AiBatterInfo AiBatterInfo
    {
      get;
      set;
    }
  }
}
