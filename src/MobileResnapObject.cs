/*
 * On Awake, reparents this object under SnapTo and resets its local position, rotation and scale,
 * so it sits exactly on SnapTo.
 */
using UnityEngine;

public class MobileResnapObject : MonoBehaviour
{
	public GameObject SnapTo;
	public GameObject SnapToOverrideIfiPad;
	public void Awake()
	{
		gameObject.transform.parent = SnapTo.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localScale = Vector3.one;
		
	}

}
