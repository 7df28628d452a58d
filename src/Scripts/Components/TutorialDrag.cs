/*
 * Restarts the finger's position tween from its start each time this component is enabled.
 */
using UnityEngine;

public class TutorialDrag : MonoBehaviour
{
  public UISprite Finger;

  public void OnEnable()
  {
    TweenPosition component = this.Finger.GetComponent<TweenPosition>();
    component.Reset();
    component.PlayForward();
  }
}
