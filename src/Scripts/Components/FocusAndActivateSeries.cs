/*
 * On click, triggers OnClick on each listed component in order, one per frame, starting at the
 * next Update. Clicks while the series runs are ignored, and the array must not be empty.
 */
using UnityEngine;

public class FocusAndActivateSeries : MonoBehaviour
{
  public SetInFocusAndActivate[] SeriesOfComponents;

  private bool _seriesStarted;

  private int _indexForTheComponentSeries;

  private void OnClick()
  {
    if (!this._seriesStarted)
    {
      this._seriesStarted = true;
      this._indexForTheComponentSeries = 0;
    }
  }

  private void Update()
  {
    if (this._seriesStarted)
    {
      this.SeriesOfComponents[this._indexForTheComponentSeries].OnClick();
      this._indexForTheComponentSeries++;
      if (this._indexForTheComponentSeries == this.SeriesOfComponents.Length)
      {
        this._seriesStarted = false;
      }
    }
  }
}
