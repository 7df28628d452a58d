/*
 * Makes a trail follow the finger or mouse during a stroke that begins on this object. The stroke
 * continues while input is held inside ToleranceZone. When input stops or leaves the zone, the
 * trail is hidden and a new stroke must start on this object again.
 */
using UnityEngine;

public class MouseLineDrawer : MonoBehaviour
{

	public TrailRenderer Trail;
	public GameObject ToleranceZone;

	private bool _canRender = false;
	public void Update()
	{
		if(ManagerSingleton<SellariaUIManager>.Instance.IsInputOnButton(gameObject))
		{
			_canRender = true;
		}

		if(_canRender && IsFingerStillActive())
		{
			if(Trail.gameObject.activeSelf == false)
			{
				Trail.gameObject.SetActive(true);
			}
			float z = Trail.transform.localPosition.z;
			
			Vector2 inputPosition = ManagerSingleton<SellariaUIManager>.Instance.GetNGUICoordinateFromInput(ToleranceZone);
			// The input point is converted into the trail's local space by subtracting the offset
			// up to the UI root. The trail's own z is kept.
			Vector3 position = new Vector3(inputPosition.x, inputPosition.y, 0) - ManagerSingleton<SellariaUIManager>.Instance.GetOffsetUntilRoot(Trail.transform);

			position.z = z;
			
			Trail.transform.localPosition = position;
		}
		else if(!IsFingerStillActive())
		{
			Reset();
		}
	}

	private bool IsFingerStillActive()
	{
		return InputManagerAbstractionLayer.Instance.anyKey && ManagerSingleton<SellariaUIManager>.Instance.IsInputOnButton(ToleranceZone);
	}

	private void OnDisable()
	{
		_canRender = false;
	}

	private void Reset()
	{
		Trail.gameObject.SetActive(false);
		_canRender = false;
	}
}
