/*
 * Acts as an on-screen analogue stick. OnPress records the touch as the stick's centre and moves
 * the base and knob images there. Each Update while a touch stays inside ToleranceArea turns the
 * offset from that centre into two axis inputs and moves the knob. Any other frame deactivates the
 * stick and puts both images back where Awake found them.
 */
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

  /// <summary>
  /// Local positions captured in Awake, restored when the touch ends.
  /// </summary>
  private Vector3 _analogStartPointInitialPosition;

  private Vector3 _analogImageInitialPosition;

  private bool _active;

  private Vector2 _analogBasePosition;

  private void Awake()
  {
    this._analogInputObject = base.gameObject;
    if (this.AnalogImage != null)
    {
      this._analogImageInitialPosition = this.AnalogImage.transform.localPosition;
    }

    if (this.AnalogStartPoint != null)
    {
      this._analogStartPointInitialPosition = this.AnalogStartPoint.transform.localPosition;
    }
  }

  private void OnPress()
  {
    // A press while already active is ignored, so the centre cannot move mid-drag; Update clears
    // _active when the touch lifts or leaves the tolerance area.
    if ((this.AnalogStartPoint != null && !this._active))
    {
      this._active = true;
      Vector2 touchPosition = ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(this._analogInputObject);
      this._analogBasePosition = touchPosition;
      this.AnalogStartPoint.transform.localPosition = new Vector3(touchPosition.x, touchPosition.y, this.AnalogStartPoint.transform.position.z) - ManagerSingleton<SellariaUIManager>.Instance.GetOffsetUntilRoot(base.transform);
      this.AnalogImage.transform.localPosition = new Vector3(touchPosition.x, touchPosition.y, this.AnalogImage.transform.position.z) - ManagerSingleton<SellariaUIManager>.Instance.GetOffsetUntilRoot(base.transform);
      this.UpdateAnalogImagePosition();
    }
  }

  public void Update()
  {
    if ((this._active && InputManagerAbstractionLayer.Instance.anyKey && ManagerSingleton<SellariaUIManager>.Instance.IsInputOnButton(this.ToleranceArea)))
    {
      Vector2 touchPosition = ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(this.ToleranceArea);
      Vector2 offset = touchPosition - this._analogBasePosition;
      float magnitude = offset.magnitude;
      // Each axis is divided by MaximumAnalogRange and clamped separately. With range 100, an
      // offset of (50, -150) gives (0.5, -1), and (100, 100) gives (1, 1) even though its length
      // exceeds the range.
      float axisX = offset.x / this.MaximumAnalogRange;
      float axisY = offset.y / this.MaximumAnalogRange;
      float clampedX = Mathf.Abs(axisX) > 1f ? Mathf.Sign(axisX) * 1f : axisX;
      float clampedY = Mathf.Abs(axisY) > 1f ? Mathf.Sign(axisY) * 1f : axisY;
      // Offsets shorter than MinimumAnalogRange send nothing, which acts as a dead zone around the
      // centre.
      if (magnitude >= this.MinimumAnalogRange)
      {
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputXToFake, 0), clampedX);
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputYToFake, 0), clampedY);
      }

      this.UpdateAnalogImagePosition();
    }
else
    {
      this._active = false;
      if (this.AnalogImage != null)
      {
        this.AnalogImage.transform.localPosition = this._analogImageInitialPosition;
      }

      if (this.AnalogStartPoint != null)
      {
        this.AnalogStartPoint.transform.localPosition = this._analogStartPointInitialPosition;
      }
    }
  }

  /// <summary>
  /// Places the knob at the touch, pulled back onto the circle of radius MaximumAnalogRange around
  /// the centre when it is farther out. With range 100, a touch 200 units right of centre puts the
  /// knob 100 units right.
  /// </summary>
  private void UpdateAnalogImagePosition()
  {
    if (this.AnalogImage != null)
    {
      Vector2 touchPosition = ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(this.ToleranceArea);
      if (Vector2.Distance(touchPosition, this._analogBasePosition) > this.MaximumAnalogRange)
      {
        touchPosition = this._analogBasePosition + (touchPosition - this._analogBasePosition).normalized * this.MaximumAnalogRange;
      }

      this.AnalogImage.transform.localPosition = new Vector3(touchPosition.x, touchPosition.y, this.AnalogImage.transform.position.z) - ManagerSingleton<SellariaUIManager>.Instance.GetOffsetUntilRoot(base.transform);
    }
  }
}
