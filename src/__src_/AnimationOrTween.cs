namespace AnimationOrTween
{
	/// <summary>
	/// Type of event that will trigger the animation(s).
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// Animation direction -- used with PlayTweens.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign encodes the direction: -1 reverse, 1 forward, 0 toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Animation condition used to enable objects on demand.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	/// <summary>
	/// Animation condition used to disable objects when the animation finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values line up with Direction's -1, 0 and 1.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
