/*
 * Holds the Animator slots for the choose-controls screen. OnAnimationCallback casts an int clip
 * id to eAnimationList and raises OnAnimationFinished, whose empty default delegate keeps the
 * event non-null.
 */
using UnityEngine;
using System;

public class MobileChooseControlsVariables : MonoBehaviour {

	public enum eAnimationControllerType {
		FrontPanel
	}

	public enum eAnimationList {
		Intro,
		Outro,
		Initial
	}

	[SerializeField]
	private Animator[] _animationController;

	public Animator[] AnimationController { get { return this._animationController; } }

	public event Action<eAnimationList> OnAnimationFinished = delegate(eAnimationList a) { return; };

	public void OnAnimationCallback(int animationId) {
		OnAnimationFinished((eAnimationList)animationId);
	}
}
