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
    if (this.HigherPriorityInput.Length == 0)
    {
      this.SendInput();
    }
else
    {
      bool flag = false;
      foreach (InGameFakeInput inGameFakeInput in this.HigherPriorityInput)
      {
        if (ManagerSingleton<SellariaUIManager>.Instance.IsInputOnButton(inGameFakeInput.gameObject))
        {
          flag = true;
          inGameFakeInput.SendInput();
        }
      }

      if (!flag)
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
    for (int num = 0; num < this.InputsToFake.Length; num++)
    {
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputsToFake[num], 0), this.PowerForEachInput.Length > num ? this.PowerForEachInput[num] : 1f);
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

    if ((Time.time - this._pressStartTime > 0.1f && this.ButtonSprite != null && !string.IsNullOrEmpty(this.UnpressedSpriteName) && !string.IsNullOrEmpty(this.PressedSpriteName)))
    {
      this.ButtonSprite.spriteName = this.UnpressedSpriteName;
    }
  }
}
