/*
 * Feeds device acceleration into faked axes each frame. X is x acceleration times its factor,
 * unclamped. Y, when enabled, is z acceleration scaled against half the min–max span, shifted by
 * the midpoint and clamped to -1..1.
 */
using Game;
using UnityEngine;

public class InGameGyroscope : MonoBehaviour
{
  public InputUtils.eInput InputXToFake;

  public InputUtils.eInput InputYToFake;

  public float YAxisMinValue;

  public bool XAxisOnly = true;

  public float XAxisSensibilityFactor = 2f;

  public float YAxisSensibilityFactor = 2f;

  public float YAxisMaxValue = -0.6f;

  private void Update()
  {
    float axisX = InputManagerAbstractionLayer.Instance.acceleration.x * this.XAxisSensibilityFactor;
    float yAxisCenter = this.YAxisMinValue + (this.YAxisMaxValue - this.YAxisMinValue) / 2f;
    // With defaults 0 and -0.6, half span and midpoint are both -0.3, so zero z acceleration gives
    // 0.3; the bounds must differ, since half their difference is a divisor.
    float axisY = -InputManagerAbstractionLayer.Instance.acceleration.z * this.YAxisSensibilityFactor / ((this.YAxisMaxValue - this.YAxisMinValue) / 2f);
    axisY -= yAxisCenter;
    axisY = Mathf.Clamp(axisY, -1f, 1f);
    InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputXToFake, 0), axisX);
    if (!this.XAxisOnly)
    {
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputYToFake, 0), axisY);
    }
  }
}
