/*
 * Scrolls a content object vertically from drag input and moves an optional cursor to match.
 * ScrollCallback turns each drag delta into a pending scroll amount. Update drains that amount by
 * at most ScrollingSpeed per frame and keeps the content between 0 and MaxmimumScrollValue.
 */
using System;
using UnityEngine;
using Game;

public class MobileScrollView : MonoBehaviour
{
	[Serializable]
	public class MobileScrollData
	{
		public float MaxmimumScrollValue;
		public GameObject ScrollCursor;
		public GameObject ScrollingGameObject;
		public float MinimumCursorPosition;
		public float MaximumCursorPosition;
	}

	public MobileScrollData ScrollData;
	public float ScrollingSpeed = 15.0f;
	public float Sensibility = 1.0f;
	
	public FakeScroll Input;

	/// <summary>
	/// Scroll distance still to apply; its sign gives the direction.
	/// </summary>
	private float _valueToSlide;

	private void Start()
	{
		Input.ScrollCallback += ScrollCallback;
	}

	private void Update()
	{
		Vector3 scrollGameObjectCurrentPosition = ScrollData.ScrollingGameObject.transform.localPosition;
		Vector3 scrollCursorCurrentPosition = ScrollData.ScrollCursor != null ? ScrollData.ScrollCursor.transform.localPosition : Vector3.zero;

		// Example: pending 40 with speed 15 moves 15, 15, then 10 over three frames. Negative
		// amounts drain the same way.
		float valuePerFrame = Mathf.Sign(_valueToSlide) * Mathf.Min(Mathf.Abs(_valueToSlide), ScrollingSpeed);
		_valueToSlide -= valuePerFrame;

		// The cursor moves opposite to the content, by the same fraction of its track length as
		// the content moves of its full range.
		float cursorMovement = -1 * valuePerFrame / ScrollData.MaxmimumScrollValue;
		float cursorMovementInCameraSpace = cursorMovement * (ScrollData.ScrollCursor != null ? ScrollData.MaximumCursorPosition - ScrollData.MinimumCursorPosition : 1);

		scrollGameObjectCurrentPosition.y += valuePerFrame;
		scrollCursorCurrentPosition.y += cursorMovementInCameraSpace;

		// At either end the content is clamped and the cursor snaps to the matching end of its
		// track: content at 0 puts the cursor at its maximum.
		if(scrollGameObjectCurrentPosition.y < 0)
		{
			scrollGameObjectCurrentPosition.y = 0;
			scrollCursorCurrentPosition.y = ScrollData.MaximumCursorPosition;
		}
		
		if(scrollGameObjectCurrentPosition.y > ScrollData.MaxmimumScrollValue)
		{
			scrollGameObjectCurrentPosition.y = ScrollData.MaxmimumScrollValue;
			scrollCursorCurrentPosition.y =  ScrollData.MinimumCursorPosition;
		}


		ScrollData.ScrollingGameObject.transform.localPosition = scrollGameObjectCurrentPosition;

		if(ScrollData.ScrollCursor != null)
        {
            ScrollData.ScrollCursor.transform.localPosition = scrollCursorCurrentPosition;
        }
	}

	private void ScrollCallback(Vector2 vector)
	{
		//Because the console receive's metric displacement
		float screenHeightScalingFactor = vector.y / ManagerSingleton<SellariaUIManager>.Instance.NGUIScreenHeight;
		// Example: a drag of half the screen height with Sensibility 1 queues half the maximum
		// scroll.
		_valueToSlide += ScrollData.MaxmimumScrollValue * screenHeightScalingFactor * Sensibility;
	}

}
