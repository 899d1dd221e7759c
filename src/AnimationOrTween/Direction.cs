namespace AnimationOrTween
{
	/// <summary>
	/// Direction in which tweens can play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values act as signs: Reverse is -1 and Forward is 1, with Toggle in between at 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do if the tween hasn't finished playing in the specified direction.
	/// </summary>
	
	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing if the tween hasn't been finished in the wanted direction.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Ensure that the tween is enabled, then play it in the specified direction.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Continue playing the tween in the appropriate direction regardless of whether the tween is active or not.
		/// </summary>

		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// What to do once the tween has finished playing in the specified direction.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// These values mirror Direction, so -1 disables after a reverse play and 1 after a forward
		/// play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
