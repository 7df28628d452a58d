namespace GameFramework
{
  public static class DeviceExt
  {
    public static bool IsValid( this Device device )
    {
      return device >= Device.PlayerOne && device <= Device.Remote;
    }

    public static bool IsLocalUser( this Device device )
    {
      return device >= Device.PlayerOne && device <= Device.PlayerFour;
    }
  }
}
