/*
 * Handles drops onto objects whose names start with a digit 1 to 4. It adds the X and Y inputs at
 * their set powers, then a forward or backward action by comparing leading digits, and notifies
 * InputSent subscribers.
 */
using Game;
using UnityEngine;

public class InGameFakeInputDrag : MobileInputListener
{
  public InputUtils.eInput InputXToFake;

  public InputUtils.eInput InputYToFake;

  public float InputPowerX;

  public float InputPowerY;

  public InputUtils.eInput InputFowardActionToFake;

  public InputUtils.eInput InputBackwardActionToFake;

  private void OnDrop(GameObject go)
  {
    if ((go.name.StartsWith("1") || go.name.StartsWith("2") || go.name.StartsWith("3") || go.name.StartsWith("4")))
    {
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputXToFake, 0), this.InputPowerX);
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputYToFake, 0), this.InputPowerY);
      // Both names must start with a digit or int.Parse throws; this object's "3" on a target's
      // "1" sends forward, and "2" on "2" sends backward.
      if (int.Parse(base.gameObject.name.Substring(0, 1)) > int.Parse(go.name.Substring(0, 1)))
      {
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputFowardActionToFake, 0), 1f);
      }
else
      {
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputBackwardActionToFake, 0), 1f);
      }

      this.InputSent();
    }
  }
}
