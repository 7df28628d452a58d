/*
 * Turns a UI button into faked input. Depending on IsOnPressInput, it fires on click, or on press
 * and then every frame while the touch stays on the button. Each firing adds every listed input,
 * notifies InputSent subscribers and briefly swaps in the pressed sprite.
 */
using Game;
using UnityEngine;

public class InGameFakeInput : MobileInputListener
{
  private const float kStayPressedTime = 0.1f;

  public InputUtils.eInput[] InputsToFake = new InputUtils.eInput[1];

  public float[] PowerForEachInput = new float[1] { 1f };

  public bool IsOnPressInput;

  public InGameFakeInput[] HigherPriorityInput;

  public UISprite ButtonSprite;

  public string UnpressedSpriteName;

  public string PressedSpriteName;

  private bool _pressed;

  private float _pressStartTime;

  public virtual void OnClick()
  {
    if (!this.IsOnPressInput)
    {
      this.ActivateInput();
    }
  }

  protected virtual void ActivateInput()
  {
    // If the touch lies over any higher-priority button, every such button sends its input instead
    // of this one.
    if (this.HigherPriorityInput.Length == 0)
    {
      this.SendInput();
    }
else
    {
      bool sentByHigherPriority = false;
      foreach (InGameFakeInput inGameFakeInput in this.HigherPriorityInput)
      {
        if (ManagerSingleton<SellariaUIManager>.Instance.IsInputOnButton(inGameFakeInput.gameObject))
        {
          sentByHigherPriority = true;
          inGameFakeInput.SendInput();
        }
      }

      if (!sentByHigherPriority)
      {
        this.SendInput();
      }
    }
  }

  protected virtual void SendInput()
  {
    if ((this.ButtonSprite != null && !string.IsNullOrEmpty(this.UnpressedSpriteName) && !string.IsNullOrEmpty(this.PressedSpriteName)))
    {
      this.ButtonSprite.spriteName = this.PressedSpriteName;
      this._pressStartTime = Time.time;
    }

    this.InputSent();
    for (int i = 0; i < this.InputsToFake.Length; i++)
    {
      // Powers pair with inputs by index and default to 1: inputs {A, B, C} with powers {0.5} send
      // 0.5, 1 and 1.
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputsToFake[i], 0), this.PowerForEachInput.Length > i ? this.PowerForEachInput[i] : 1f);
    }
  }

  public virtual void OnPress()
  {
    if (this.IsOnPressInput)
    {
      this._pressed = true;
      this.ActivateInput();
    }
  }

  public virtual void Update()
  {
    if ((this._pressed && InputManagerAbstractionLayer.Instance.anyKey && ManagerSingleton<SellariaUIManager>.Instance.IsInputOnButton(this.gameObject)))
    {
      this.ActivateInput();
    }
else
    {
      this._pressed = false;
    }

    // The sprite reverts once 0.1 s have passed since the last send; the swap in either direction
    // needs both sprite names set.
    if ((Time.time - this._pressStartTime > 0.1f && this.ButtonSprite != null && !string.IsNullOrEmpty(this.UnpressedSpriteName) && !string.IsNullOrEmpty(this.PressedSpriteName)))
    {
      this.ButtonSprite.spriteName = this.UnpressedSpriteName;
    }
  }
}
