/*
 * Turns a touch swipe into faked axis and button input. OnDrag collects input positions while a
 * drag is in progress. When Update sees no input held, a swipe whose y does not rise from first to
 * last point is simplified by CleanPoints, its vertical length is measured, and the release input
 * is sent every frame. In that post-release phase, each controller read replays the swipe along
 * its points over a shoot time chosen by a speed axis, and feeds each step as clamped axis values.
 * Catches, play resets, disabling or a new drag return it to waiting.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

public class FakeInputSlide : MobileInputListener
{
  private enum State
  {
    WaitingForInput,
    InMotion,
    PostRelease
  }

  public InputUtils.eInput InputXToFake;

  public InputUtils.eInput InputYToFake;

  public bool XAxisOnly = true;

  public float AlignementThreshold = 1f;

  public InputUtils.eInput InputToFakeOnRelease;

  public InputUtils.eInput InputToUseForSpeed = InputUtils.eInput.DPad_Vertical;

  /// <summary>
  /// _timeBetweenInput is interpolated from the min (0.1) at zero horizontal offset toward the max
  /// (0.001) at full offset, as done in UpdateInputTimeLapseFromPoint.
  /// </summary>
  private readonly float _timeBetweenMaxInput = 0.001f;

  private readonly float _timeBetweenMinInput = 0.1f;

  private FakeInputSlide.State _state;

  /// <summary>
  /// Axis values reach full scale at 5% of the screen size: on a 1920-pixel-wide screen, 96 pixels
  /// of horizontal slide maps to 1.
  /// </summary>
  private readonly float _maximumMagnitudeScreenRatio = 0.05f;

  private float _timeBetweenInput;

  private float _timeOfLastRelease;

  private List<Vector2> _points = new List<Vector2>();

  /// <summary>
  /// Sum of the absolute y steps between the cleaned points; the replay walks this distance over
  /// the shoot time.
  /// </summary>
  private float _finalVectorLenght;

  private int _pointIndex;

  private Vector2 _nextSlideVector;

  /// <summary>
  /// GetShootTime indexes this array with the speed axis shifted from -1..1 to 0..2, so higher axis
  /// values replay the swipe in less time.
  /// </summary>
  private float[] _shootTimePerSpeed = new float[]
  {
    0.75f,
    0.4f,
    0.2f
  };

  public float RemoveThreshold = 30f;

  public void Start()
  {
    ManagerSingleton<BallGameModel>.Instance.OnBallCaught += this.OnBallCaught;
    ManagerSingleton<BallGameModel>.Instance.OnPitchCaught += this.OnPitchCaught;
    ManagerSingleton<BallGameModel>.Instance.OnPlayReset += this.OnPlayReset;
    InputManagerAbstractionLayer.Instance.OnUserBallControllerReadInput += this.OnUserBallControllerReadInput;
  }

  public void OnDestroy()
  {
    if (ManagerSingleton<BallGameModel>.IsValid())
    {
      ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= this.OnBallCaught;
      ManagerSingleton<BallGameModel>.Instance.OnPitchCaught -= this.OnPitchCaught;
      ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= this.OnPlayReset;
    }

    InputManagerAbstractionLayer.Instance.OnUserBallControllerReadInput -= this.OnUserBallControllerReadInput;
  }

  private void OnBallCaught(Fielder fielder, CatchInfo catchInfo)
  {
    this.ResetInput();
  }

  private void OnPitchCaught()
  {
    this.ResetInput();
  }

  private void OnPlayReset(bool newHalfInning, bool newBatter)
  {
    this.ResetInput();
  }

  public void ResetInput()
  {
    this._points.Clear();
    this._state = State.WaitingForInput;
  }

  public void OnDisable()
  {
    this.ResetInput();
  }

  public void OnUserBallControllerReadInput()
  {
    // Replays the released swipe: elapsed time over shoot time, as a fraction of the full length,
    // picks how far along the points the fake slide has reached.
    if (this._state == State.PostRelease)
    {
      // The release time is -1 right after release, so the replay clock starts at the first
      // controller read rather than on the release frame.
      if (this._timeOfLastRelease < 0f)
      {
        this._timeOfLastRelease = Time.time;
      }

      this.SendAxisInput();
      // Example: 0.2 s elapsed, a 0.4 s shoot time and a 300-unit swipe give a target of 150 units
      // along the path.
      float targetDistance = (Time.time - this._timeOfLastRelease) / this.GetShootTime() * this._finalVectorLenght;
      float coveredDistance = 0f;
      int pointIndex = 0;
      // Walks the segments until the cumulative y distance reaches the target, leaving pointIndex
      // at the last point whose distance is below it. With y steps of 100 and 150 and a target of
      // 120, it stops at index 1; once the target passes the full length, it settles on the last
      // point.
      while (coveredDistance < targetDistance && (pointIndex < this._points.Count - 1))
      {
        coveredDistance += Mathf.Abs((this._points[pointIndex + 1] - this._points[pointIndex]).y);
        if (coveredDistance < targetDistance)
        {
          pointIndex++;
        }
      }

      // The slide vector changes only when the replay reaches a new point, and then becomes the
      // step from the previous point to the new one.
      if (pointIndex != this._pointIndex)
      {
        this.UpdateInputTimeLapseFromPoint(pointIndex, this._points[this._pointIndex]);
        this._pointIndex = pointIndex;
      }
    }
  }

  private void SendAxisInput()
  {
    float maxMagnitudeX = this._maximumMagnitudeScreenRatio * Screen.width;
    float maxMagnitudeY = this._maximumMagnitudeScreenRatio * Screen.height;
    // Each component is clamped to its limit with its sign kept, then divided by the limit to give
    // -1..1; with a 96-pixel limit, 48 gives 0.5 and -200 gives -1.
    float clampedX = Mathf.Abs(this._nextSlideVector.x) > maxMagnitudeX ? Mathf.Sign(this._nextSlideVector.x) * maxMagnitudeX : this._nextSlideVector.x;
    float clampedY = Mathf.Abs(this._nextSlideVector.y) > maxMagnitudeY ? Mathf.Sign(this._nextSlideVector.y) * maxMagnitudeY : this._nextSlideVector.y;
    InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputXToFake, 0), clampedX / maxMagnitudeX);
    if (!this.XAxisOnly)
    {
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputYToFake, 0), clampedY / maxMagnitudeY);
    }
  }

  private void OnDrag(Vector2 delta)
  {
    // A drag starts only if its delta is short (squared length under 30000, about 173 units). Once
    // in motion, every drag adds a point, and a drag after release cancels the replay.
    if (((delta.sqrMagnitude < 30000f && this._state == State.WaitingForInput) || this._state == State.InMotion))
    {
      // Points are NGUI coordinates of the current input, not the drag deltas.
      this._points.Add(ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(null));
      this._state = State.InMotion;
    }
else
    if (this._state == State.PostRelease)
    {
      this.ResetInput();
    }
  }

  public void Update()
  {
    // Release is the first frame with no input held while in motion; InMotion is only set after a
    // point was added, so the list is not empty here.
    if ((this._state == State.InMotion && !InputManagerAbstractionLayer.Instance.anyKey))
    {
      // A swipe whose last y is above its first is discarded; only level or descending swipes are
      // replayed.
      if (this._points[this._points.Count - 1].y - this._points[0].y > 0f)
      {
        this.ResetInput();
      }
else
      {
        // int.MaxValue as the maximum section count means no points are trimmed from the start.
        FakeInputSlide.CleanPoints(this._points, this.RemoveThreshold, this.AlignementThreshold, int.MaxValue);
        this._finalVectorLenght = 0f;
        for (int i = 0; i < this._points.Count - 1; i++)
        {
          this._finalVectorLenght += Mathf.Abs((this._points[i + 1] - this._points[i]).y);
        }

        this._pointIndex = 0;
        // The zero offset makes the first slide vector the first point's own coordinates.
        this.UpdateInputTimeLapseFromPoint(this._pointIndex, Vector2.zero);
        this.SendAxisInput();
        this._timeOfLastRelease = -1f;
        this._state = State.PostRelease;
        // Notifies InputSent subscribers, such as TutorialSequencer waiting for player input.
        this.InputSent();
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputToFakeOnRelease, 0), 1f);
      }
    }
else
    if (this._state == State.PostRelease)
    {
      // The release input is re-added each frame, so it stays held until a reset leaves
      // PostRelease.
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputToFakeOnRelease, 0), 1f);
    }
  }

  /// <summary>
  /// Simplifies the list in place in three passes. The first drops any point closer than
  /// removeThreshold to the last kept point; with threshold 30, x positions 0, 10, 40 keep 0 and
  /// 40.
  /// </summary>
  public static void CleanPoints(List<Vector2> points, float removeThreshold, float alignementThreshold, int maximumLineSection = 2147483647)
  {
    int index = 0;
    while (index < points.Count - 1)
    {
      if (Vector2.Distance(points[index], points[index + 1]) < removeThreshold)
      {
        points.RemoveAt(index + 1);
      }
else
      {
        index++;
      }
    }

    // The second pass drops the middle of any three consecutive points that ArePointsAligned finds
    // aligned. After each removal it rechecks the same start point against its new neighbours.
    int tripletStart = 0;
    while (tripletStart < points.Count - 2)
    {
      List<Vector2> triplet = new List<Vector2>();
      triplet.Add(points[tripletStart]);
      triplet.Add(points[tripletStart + 1]);
      triplet.Add(points[tripletStart + 2]);
      if (FakeInputSlide.ArePointsAligned(triplet, alignementThreshold))
      {
        points.RemoveAt(tripletStart + 1);
      }
else
      {
        tripletStart++;
      }
    }

    // The last pass trims the oldest points until at most maximumLineSection remain.
    while (points.Count > maximumLineSection)
    {
      points.RemoveAt(0);
    }
  }

  /// <summary>
  /// From each point, compares the direction to the next point with the direction to the one after.
  /// Any angle above the threshold, in degrees, means not aligned, and lists of fewer than three
  /// points count as aligned.
  /// </summary>
  public static bool ArePointsAligned(List<Vector2> aPointList, float alignementThreshold)
  {
    bool result = true;
    for (int i = 0; i < aPointList.Count - 2; i++)
    {
      Vector2 toNext = aPointList[i + 1] - aPointList[i];
      Vector2 toAfterNext = aPointList[i + 2] - aPointList[i];
      if (Vector2.Angle(toNext, toAfterNext) > alignementThreshold)
      {
        result = false;
        break;
      }
    }

    return result;
  }

  /// <summary>
  /// Sets the slide vector to the point minus offset, and the time between inputs by linear
  /// interpolation on the clamped x. Example with zero offset and a 96-pixel limit: x = 48 gives
  /// 0.1 + 0.5 × (0.001 − 0.1) = 0.0505.
  /// </summary>
  private void UpdateInputTimeLapseFromPoint(int initialPointIndex, Vector2 offset)
  {
    float maxMagnitude = this._maximumMagnitudeScreenRatio * Screen.width;
    float clampedX = Mathf.Abs(this._points[initialPointIndex].x - offset.x) > maxMagnitude ? Mathf.Sign(this._points[initialPointIndex].x) * maxMagnitude : this._points[initialPointIndex].x;
    this._nextSlideVector = this._points[initialPointIndex] - offset;
    this._timeBetweenInput = this._timeBetweenMinInput;
    this._timeBetweenInput += Mathf.Abs(clampedX) / maxMagnitude * (this._timeBetweenMaxInput - this._timeBetweenMinInput);
  }

  /// <summary>
  /// The speed axis plus one is truncated to an index: -1 gives 0.75 s, 0 or 0.5 give 0.4 s, and 1
  /// gives 0.2 s.
  /// </summary>
  private float GetShootTime()
  {
    return this._shootTimePerSpeed[(int)(InputManagerAbstractionLayer.Instance.GetAxis(InputUtils.GetInputName(this.InputToUseForSpeed, 0), false) + 1f)];
  }
}
