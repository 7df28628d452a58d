/*
 * Sets the quality level at startup. GetCurrentQuality returns Normal in every case, so
 * InitializeQuality always selects quality level 0.
 */
using UnityEngine;

public static class QualityManager
{
  public enum eQuality
  {
    Normal,
    High
  }

  public static void InitializeQuality()
  {
    QualitySettings.SetQualityLevel((int)QualityManager.GetCurrentQuality());
  }

  public static QualityManager.eQuality GetCurrentQuality()
  {
    QualityManager.eQuality result = QualityManager.eQuality.Normal;

    result = QualityManager.eQuality.Normal;

    return result;
  }
}
