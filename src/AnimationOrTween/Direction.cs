namespace AnimationOrTween
{
	/// <summary>
	/// Possible directions of animation.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and +1. Toggle is 0, the default value.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
