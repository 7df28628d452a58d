/*
 * Debug menu page titled "Pitch" that adds no controls or behavior.
 */
using GameFramework.debug;
using GameFramework.debug.control;

namespace Game.debug
{
  public class PitchPage : Page
  {
    public PitchPage()
      : base( "Pitch" )
    { }
  }
}
