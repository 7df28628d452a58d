/*
 * Each frame, copies the text of LabelToMirror onto the UILabel on this same GameObject.
 */
using UnityEngine;

public class MirrorLabel : MonoBehaviour
{
	
	public UILabel LabelToMirror;

	private UILabel _label;
	
	private void Awake()
	{
		_label = GetComponent<UILabel>();
	}
	
	private void Update ()
	{
		_label.text = LabelToMirror.text;
	}
}
