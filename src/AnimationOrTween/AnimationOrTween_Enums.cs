namespace AnimationOrTween
{
	/// <summary>
	/// Used by the UIButtonActivate, UIButtonTween, and UIPlayTween.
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
	/// The direction that the tween will play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are opposite signs around Toggle = 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Option to disable a game object when reversing animation to the 'from' value.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These values match Direction: -1 for reverse, 1 for forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Option to enable a game object when animating it forward.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
