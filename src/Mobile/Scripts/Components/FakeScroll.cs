/*
 * Converts a touch drag into scroll input. OnDrag records input positions once a drag starts. With
 * InstantScroll on, Update sends one button input on release, chosen by the drag's direction along
 * one axis, or a fallback input if the drag is too short. With it off, each drag position is only
 * forwarded to ScrollCallback.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FakeScroll : MonoBehaviour
{
  private enum State
  {
    WaitingForInput,
    InMotion
  }

  public bool IsInYAxis;

  public InputUtils.eInput InputPositive = InputUtils.eInput.UI_RightBumper;

  public InputUtils.eInput InputIfLineIsTooShort = InputUtils.eInput.UI_RightBumper;

  public InputUtils.eInput InputNegative = InputUtils.eInput.UI_LeftBumper;

  public float MinimumLineLenght = 15f;

  public bool InstantScroll = true;

  /// <summary>
  /// Starts as an empty delegate so OnDrag can call it without a null check.
  /// </summary>
  public Action<Vector2> ScrollCallback = delegate (Vector2 _)
  {
  };

  private List<Vector2> _points = new List<Vector2>();

  private FakeScroll.State _state;

  public void ResetInput()
  {
    this._points.Clear();
    this._state = State.WaitingForInput;
  }

  private void OnDrag(Vector2 delta)
  {
    if (((delta.sqrMagnitude < 30000f && this._state == State.WaitingForInput) || this._state == State.InMotion))
    {
      this._points.Add(ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(null));
      this._state = State.InMotion;
      if (!this.InstantScroll)
      {
        this.ScrollCallback(ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(null));
      }
    }
  }

  public void Update()
  {
    if ((this._state == State.InMotion && !InputManagerAbstractionLayer.Instance.anyKey))
    {
      if (this.InstantScroll)
      {
        // Length is the straight distance from first to last point, so a drag that ends near its
        // start counts as too short.
        if (this._points.Count > 1 && Vector2.Distance(this._points[this._points.Count - 1], this._points[0]) > this.MinimumLineLenght)
        {
          InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.GetInputFromPoints(), 0), 1f);
        }
else
        {
          InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputIfLineIsTooShort, 0), 1f);
        }
      }

      this.ResetInput();
    }
  }

  private InputUtils.eInput GetInputFromPoints()
  {
    // A strictly positive change on the chosen axis picks InputPositive, and zero or negative
    // picks InputNegative; a purely vertical 50-unit drag with IsInYAxis false sends
    // InputNegative.
    return (this.IsInYAxis ? (this._points[this._points.Count - 1].y - this._points[0].y > 0f ? this.InputPositive : this.InputNegative) : (this._points[this._points.Count - 1].x - this._points[0].x > 0f ? this.InputPositive : this.InputNegative));
  }
}
