using Game;
using UnityEngine;

public class InGameFakeAnalogue : MonoBehaviour
{
  public InputUtils.eInput InputXToFake;

  public InputUtils.eInput InputYToFake;

  public float MaximumAnalogRange = 100f;

  public float MinimumAnalogRange = 10f;

  public GameObject AnalogStartPoint;

  public GameObject AnalogImage;

  public GameObject ToleranceArea;

  private GameObject _analogInputObject;

  private Vector3 _analogStartPointInitialPosition;

  private Vector3 _analogPointInitialPosition;

  private bool _active;

  private Vector2 _analogBasePosition;

  private void Awake()
  {
    this._analogInputObject = base.gameObject;
    if (this.AnalogImage != null)
    {
      this._analogPointInitialPosition = this.AnalogImage.transform.localPosition;
    }

    if (this.AnalogStartPoint != null)
    {
      this._analogStartPointInitialPosition = this.AnalogStartPoint.transform.localPosition;
    }
  }

  private void OnPress()
  {
    if ((this.AnalogStartPoint != null && !this._active))
    {
      this._active = true;
      Vector2 nGUICoordinateFromInput = ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(this._analogInputObject);
      this._analogBasePosition = nGUICoordinateFromInput;
      this.AnalogStartPoint.transform.localPosition = new Vector3(nGUICoordinateFromInput.x, nGUICoordinateFromInput.y, this.AnalogStartPoint.transform.position.z) - ManagerSingleton<SellariaUIManager>.Instance.GetOffsetUntilRoot(base.transform);
      this.AnalogImage.transform.localPosition = new Vector3(nGUICoordinateFromInput.x, nGUICoordinateFromInput.y, this.AnalogImage.transform.position.z) - ManagerSingleton<SellariaUIManager>.Instance.GetOffsetUntilRoot(base.transform);
      this.UpdateAnalogImagePosition();
    }
  }

  public void Update()
  {
    if ((this._active && InputManagerAbstractionLayer.Instance.anyKey && ManagerSingleton<SellariaUIManager>.Instance.IsInputOnButton(this.ToleranceArea)))
    {
      Vector2 nGUICoordinateFromInput = ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(this.ToleranceArea);
      Vector2 vector = nGUICoordinateFromInput - this._analogBasePosition;
      float magnitude = vector.magnitude;
      float num = vector.x / this.MaximumAnalogRange;
      float num2 = vector.y / this.MaximumAnalogRange;
      float num3 = Mathf.Abs(num) > 1f ? Mathf.Sign(num) * 1f : num;
      float num4 = Mathf.Abs(num2) > 1f ? Mathf.Sign(num2) * 1f : num2;
      if (magnitude >= this.MinimumAnalogRange)
      {
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputXToFake, 0), num3);
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputYToFake, 0), num4);
      }

      this.UpdateAnalogImagePosition();
    }
else
    {
      this._active = false;
      if (this.AnalogImage != null)
      {
        this.AnalogImage.transform.localPosition = this._analogPointInitialPosition;
      }

      if (this.AnalogStartPoint != null)
      {
        this.AnalogStartPoint.transform.localPosition = this._analogStartPointInitialPosition;
      }
    }
  }

  private void UpdateAnalogImagePosition()
  {
    if (this.AnalogImage != null)
    {
      Vector2 nGUICoordinateFromInput = ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(this.ToleranceArea);
      if (Vector2.Distance(nGUICoordinateFromInput, this._analogBasePosition) > this.MaximumAnalogRange)
      {
        nGUICoordinateFromInput = this._analogBasePosition + (nGUICoordinateFromInput - this._analogBasePosition).normalized * this.MaximumAnalogRange;
      }

      this.AnalogImage.transform.localPosition = new Vector3(nGUICoordinateFromInput.x, nGUICoordinateFromInput.y, this.AnalogImage.transform.position.z) - ManagerSingleton<SellariaUIManager>.Instance.GetOffsetUntilRoot(base.transform);
    }
  }
}
