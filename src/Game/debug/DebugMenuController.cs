/*
 * Creates up and down stick-quadrant buttons for four devices and rebuilds them each time the
 * session reports ready. Update is empty, and the buttons are not read anywhere in this class.
 */
using GameFramework;
using GameFramework.debug;

namespace Game.debug
{
  public class DebugMenuController
  {
    private StickQuadrantButton[] _up;
    private StickQuadrantButton[] _down;

    public DebugMenuController()
    {
      _up = new StickQuadrantButton[ 4 ];
      _down = new StickQuadrantButton[ 4 ];

      OnDeviceChanged();

      ManagerSingleton<GlobalData>.Instance.Session.OnReady += OnDeviceChanged;
    }

    public void Update()
    {
    }

    bool GetButtonDown( string eventName )
    {
      return InputManagerAbstractionLayer.Instance.GetButtonDown( eventName, true );
    }

    void OnDeviceChanged()
    {
      // Indices 0 to 3 are cast to Device, so the first four enum values are the devices covered.
      for ( int i = 0; i < 4; ++i )
      {
        _up[ i ] = new StickQuadrantButton( (Device)i, InputUtils.eInputQuadrant.Up );
        _down[ i ] = new StickQuadrantButton( (Device)i, InputUtils.eInputQuadrant.Down );
      }
    }
  }
}
