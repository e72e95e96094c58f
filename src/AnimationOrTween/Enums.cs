namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the animation will play in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Signed values: Reverse and Forward are opposites, with Toggle as zero between them.
		/// </summary>
		Reverse	= -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What kind of trigger will be used.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Plays when you click the trigger collider.
		/// Requires collider.
		/// </summary>

        OnClick			= 0,

		/// <summary>
		/// Plays when you hover the mouse over the collider.
		/// Requires collider.
		/// </summary>

        OnHover			= 1,

		/// <summary>
		/// Plays when you press the mouse button over the collider.
		/// Requires collider.
		/// </summary>

        OnPress			= 2,

		/// <summary>
		/// Plays while you hover the mouse over the collider.
		/// Requires collider.
		/// </summary>

        OnHoverTrue		= 3,

		/// <summary>
		/// Plays while you're not hovering the mouse over the collider.
		/// Requires collider.
		/// </summary>

        OnHoverFalse	= 4,

		/// <summary>
		/// Plays while you're pressing the mouse button over the collider.
		/// Requires collider.
		/// </summary>

        OnPressTrue		= 5,

		/// <summary>
		/// Plays while you're not pressing the mouse button over the collider.
		/// Requires collider.
		/// </summary>

        OnPressFalse	= 6,
	}

	/// <summary>
	/// What to do with the object that's about to play the animation.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero is the default value of this enum.
		/// </summary>
		DoNothing				= 0,
		EnableThenPlay			= 1,
	};

	/// <summary>
	/// What to do with the object after the animation has finished playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 goes with Reverse, 1 with Forward, and 0 means no
		/// disabling.
		/// </summary>
		DisableAfterReverse		= -1,
		DoNotDisable			= 0,
		DisableAfterForward		= 1,
	};
}
