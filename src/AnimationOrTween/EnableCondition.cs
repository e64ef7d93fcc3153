namespace AnimationOrTween
{
	/// <summary>
	/// Possible conditions for when disabled objects should be enabled.
	/// </summary>
	
	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, the value an unset field holds.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
