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

  private readonly float _timeBetweenMaxInput = 0.001f;

  private readonly float _timeBetweenMinInput = 0.1f;

  private FakeInputSlide.State _state;

  private readonly float _maximumMagnitudeScreenRatio = 0.05f;

  private float _timeBetweenInput;

  private float _timeOfLastRelease;

  private List<Vector2> _points = new List<Vector2>();

  private float _finalVectorLenght;

  private int _pointIndex;

  private Vector2 _nextSlideVector;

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
    if (this._state == State.PostRelease)
    {
      if (this._timeOfLastRelease < 0f)
      {
        this._timeOfLastRelease = Time.time;
      }

      this.SendAxisInput();
      float num = (Time.time - this._timeOfLastRelease) / this.GetShootTime() * this._finalVectorLenght;
      float num2 = 0f;
      int num3 = 0;
      while (num2 < num && (num3 < this._points.Count - 1))
      {
        num2 += Mathf.Abs((this._points[num3 + 1] - this._points[num3]).y);
        if (num2 < num)
        {
          num3++;
        }
      }

      if (num3 != this._pointIndex)
      {
        this.UpdateInputTimeLapseFromPoint(num3, this._points[this._pointIndex]);
        this._pointIndex = num3;
      }
    }
  }

  private void SendAxisInput()
  {
    float num = this._maximumMagnitudeScreenRatio * Screen.width;
    float num2 = this._maximumMagnitudeScreenRatio * Screen.height;
    float num3 = Mathf.Abs(this._nextSlideVector.x) > num ? Mathf.Sign(this._nextSlideVector.x) * num : this._nextSlideVector.x;
    float num4 = Mathf.Abs(this._nextSlideVector.y) > num2 ? Mathf.Sign(this._nextSlideVector.y) * num2 : this._nextSlideVector.y;
    InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputXToFake, 0), num3 / num);
    if (!this.XAxisOnly)
    {
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputYToFake, 0), num4 / num2);
    }
  }

  private void OnDrag(Vector2 delta)
  {
    if (((delta.sqrMagnitude < 30000f && this._state == State.WaitingForInput) || this._state == State.InMotion))
    {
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
    if ((this._state == State.InMotion && !InputManagerAbstractionLayer.Instance.anyKey))
    {
      if (this._points[this._points.Count - 1].y - this._points[0].y > 0f)
      {
        this.ResetInput();
      }
else
      {
        FakeInputSlide.CleanPoints(this._points, this.RemoveThreshold, this.AlignementThreshold, int.MaxValue);
        this._finalVectorLenght = 0f;
        for (int num = 0; num < this._points.Count - 1; num++)
        {
          this._finalVectorLenght += Mathf.Abs((this._points[num + 1] - this._points[num]).y);
        }

        this._pointIndex = 0;
        this.UpdateInputTimeLapseFromPoint(this._pointIndex, Vector2.zero);
        this.SendAxisInput();
        this._timeOfLastRelease = -1f;
        this._state = State.PostRelease;
        this.InputSent();
        InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputToFakeOnRelease, 0), 1f);
      }
    }
else
    if (this._state == State.PostRelease)
    {
      InputManagerAbstractionLayer.Instance.AddInput(InputUtils.GetInputName(this.InputToFakeOnRelease, 0), 1f);
    }
  }

  public static void CleanPoints(List<Vector2> points, float removeThreshold, float alignementThreshold, int maximumLineSection = 2147483647)
  {
    int num = 0;
    while (num < points.Count - 1)
    {
      if (Vector2.Distance(points[num], points[num + 1]) < removeThreshold)
      {
        points.RemoveAt(num + 1);
      }
else
      {
        num++;
      }
    }

    int num2 = 0;
    while (num2 < points.Count - 2)
    {
      List<Vector2> list = new List<Vector2>();
      list.Add(points[num2]);
      list.Add(points[num2 + 1]);
      list.Add(points[num2 + 2]);
      if (FakeInputSlide.ArePointsAligned(list, alignementThreshold))
      {
        points.RemoveAt(num2 + 1);
      }
else
      {
        num2++;
      }
    }

    while (points.Count > maximumLineSection)
    {
      points.RemoveAt(0);
    }
  }

  public static bool ArePointsAligned(List<Vector2> aPointList, float alignementThreshold)
  {
    float num = alignementThreshold;
    bool result = true;
    for (int num2 = 0; num2 < aPointList.Count - 2; num2++)
    {
      Vector2 vector = aPointList[num2 + 1] - aPointList[num2];
      Vector2 vector2 = aPointList[num2 + 2] - aPointList[num2];
      if (Vector2.Angle(vector, vector2) > num)
      {
        result = false;
        break;
      }
    }

    return result;
  }

  private void UpdateInputTimeLapseFromPoint(int initialPointIndex, Vector2 offset)
  {
    float num = this._maximumMagnitudeScreenRatio * Screen.width;
    float num2 = Mathf.Abs(this._points[initialPointIndex].x - offset.x) > num ? Mathf.Sign(this._points[initialPointIndex].x) * num : this._points[initialPointIndex].x;
    this._nextSlideVector = this._points[initialPointIndex] - offset;
    this._timeBetweenInput = this._timeBetweenMinInput;
    this._timeBetweenInput += Mathf.Abs(num2) / num * (this._timeBetweenMaxInput - this._timeBetweenMinInput);
  }

  private float GetShootTime()
  {
    return this._shootTimePerSpeed[(int)(InputManagerAbstractionLayer.Instance.GetAxis(InputUtils.GetInputName(this.InputToUseForSpeed, 0), false) + 1f)];
  }
}
