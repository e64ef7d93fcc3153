namespace AnimationOrTween
{
	/// <summary>
	/// Possible conditions for when active objects should be disabled.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same -1/0/1 values as Direction: DisableAfterReverse pairs with Reverse and
		/// DisableAfterForward with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
