/// <summary>
/// Contract for a service driven by Start and Update calls, which exposes its pause state and
/// receives pause-or-quit notices.
/// </summary>
public interface IUnityService
{
  void Start();
  void Update();

  bool IsPaused{get;}
  void OnApplicationPauseOrQuit(bool pause);
}
