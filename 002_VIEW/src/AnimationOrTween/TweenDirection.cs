namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction -- forward (1) or backward (-1).
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Values it's possible to use when an animation is requested.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// Values it's possible to use when an animation finishes playing in a certain direction.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction, so Reverse pairs with DisableAfterReverse and Forward with
		/// DisableAfterForward; zero means no disabling.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
