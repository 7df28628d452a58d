/*
 * Device range checks that depend on the enum order. Valid devices run from UnityInputDevice1
 * through NetworkDevice, and local users are UnityInputDevice1 through UnityInputDevice4.
 */
namespace GameFramework
{
  public static class DeviceExt
  {
    public static bool IsValid( this Device device )
    {
      return device >= Device.UnityInputDevice1 && device <= Device.NetworkDevice;
    }

    public static bool IsLocalUser( this Device device )
    {
      return device >= Device.UnityInputDevice1 && device <= Device.UnityInputDevice4;
    }
  }
}
