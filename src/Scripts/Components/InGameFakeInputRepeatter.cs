/*
 * Keeps resending its inputs every frame for one second after the first send. The time is stamped
 * only when idle (-1), so the repeats do not extend the window.
 */
using UnityEngine;

public class InGameFakeInputRepeatter : InGameFakeInput
{
  private float _initialTime = -1f;

  private const float kRepeatTime = 1f;

  protected override void SendInput()
  {
    base.SendInput();
    if (this._initialTime < 0f)
    {
      this._initialTime = Time.time;
    }
  }

  public override void Update()
  {
    base.Update();
    if (this._initialTime > 0f && Time.time - this._initialTime < 1f)
    {
      this.SendInput();
    }
else
    {
      this._initialTime = -1f;
    }
  }
}
