/*
 * On Awake, sets this object's UILabel pivot to WantedPivot.
 */
using UnityEngine;

public class MobileLabelAnchor : MonoBehaviour {

	public UIWidget.Pivot WantedPivot;
	
	public void Awake()
	{
		UILabel l = gameObject.GetComponent<UILabel>();
		l.pivot = WantedPivot;
	}
	
}
