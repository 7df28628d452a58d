/*
 * Makes sibling buttons act as a single-choice group. Clicking one turns every group member off,
 * then itself on, and the active member adds its input at PowerToFake every frame. Enabling
 * restores IsDefault, and disabling clears the choice.
 */
using Game;
using UnityEngine;

public class InGameExclusiveStaticInput : MonoBehaviour
{
  public InputUtils.eInput InputToFake;

  public float PowerToFake;

  public bool IsDefault;

  public UISprite ActiveSprite;

  private InGameExclusiveStaticInput[] _otherExclusiveInput;

  private bool _active;

  private void Start()
  {
    // The search includes inactive siblings and this component itself, so OnClick clears its own
    // state too before setting it.
    this._otherExclusiveInput = base.transform.parent.GetComponentsInChildren<InGameExclusiveStaticInput>(true);
  }

  private void OnEnable()
  {
    this.SetActive(this.IsDefault);
  }

  private void OnClick()
  {
    foreach (InGameExclusiveStaticInput inGameExclusiveStaticInput in this._otherExclusiveInput)
    {
      inGameExclusiveStaticInput.SetActive(false);
    }

    this.SetActive(true);
  }

  private void Update()
  {
    if (this._active)
    {
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputToFake, 0), this.PowerToFake);
    }
  }

  private void OnDisable()
  {
    this.SetActive(false);
  }

  private void SetActive(bool active)
  {
    this._active = active;
    this.ActiveSprite.gameObject.SetActive(active);
  }
}
