/*
 * Debug menu page titled "Ball", built on ObjectPage; its Dispose releases nothing.
 */
using UnityEngine;
using GameFramework.debug.control;

namespace Game
{
  public class BaseballPage : ObjectPage
  {
    public BaseballPage()
      : base( "Ball" )
    { }

    public override void Dispose()
    {
    }
  }
}
