namespace AnimationOrTween
{
	/// <summary>
	/// Tween group trigger conditions.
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
	/// Possible tween group directions.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse is -1 and Forward is 1, so the value's sign gives the direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do with tweens when OnEnable is called.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	/// <summary>
	/// What to do with game objects when tweens finish.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Matches the signs of Direction: -1 after reverse, 1 after forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
