/*
 * Holds the serialized references for the controls-details screen: page dot sprites with their
 * active and inactive sprite names, separate page lists for classic and touch inputs, labels, the
 * back and done buttons, and Animator slots. Each is exposed through a read-only property.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MobileControlsDetailsVariables : MonoBehaviour {
	[SerializeField]
	private UISprite[] _pageDots;
	[SerializeField]
	private string _dotActiveSpriteName;
	[SerializeField]
	private string _dotInactiveSpriteName;
	[SerializeField]
	private List<GameObject> _classicInputsPages;
	[SerializeField]
	private List<GameObject> _touchInputsPages;
	[SerializeField]
	private UILabel _controlTypeLabel;
	[SerializeField]
	private UILabel _controlPageLabel;
	[SerializeField]
	private UILabel _backButtonLabel;
	[SerializeField]
	private GameObject _backButton;
	[SerializeField]
	private GameObject _doneButton;

	[SerializeField]
	private Animator[] _animationController;

	public enum eAnimationControllerType {
		FrontPanel
	}

	public enum eAnimationList {
		Intro,
		Outro,
		Initial
	}	
	
	/// <summary>
	/// Returns the serialized array itself, so callers share its elements and any change to them is
	/// seen here.
	/// </summary>
	public UISprite[] PageDots { get { return this._pageDots; } }

	public string DotActiveSpriteName { get { return this._dotActiveSpriteName; } }
	public string DotInactiveSpriteName { get { return this._dotInactiveSpriteName; } }

	/// <summary>
	/// Both properties return the serialized lists themselves rather than copies.
	/// </summary>
	public List<GameObject> ClassicInputsPages { get { return this._classicInputsPages; } }
	public List<GameObject> TouchInputsPages { get { return this._touchInputsPages; } }

	public UILabel ControlTypeLabel { get { return this._controlTypeLabel; } }
	public UILabel ControlPageLabel { get { return this._controlPageLabel; } }
	public UILabel BackButtonLabel { get { return this._backButtonLabel; } }

	public GameObject BackButton { get { return this._backButton; } }
	public GameObject DoneButton { get { return this._doneButton; } }

	public Animator[] AnimationController { get { return this._animationController; } }

	public event Action<eAnimationList> OnAnimationFinished = delegate(eAnimationList a) { return; };

	/// <summary>
	/// Casts the id to eAnimationList, where 0 is Intro, 1 Outro and 2 Initial, and raises
	/// OnAnimationFinished. The empty default delegate keeps the event non-null when nothing is
	/// subscribed.
	/// </summary>
	public void OnAnimationCallback(int animationId) {
		OnAnimationFinished((eAnimationList)animationId);
	}
}
