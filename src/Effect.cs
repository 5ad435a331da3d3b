namespace President
{
	/// <summary>
	/// Shared settings of the effect objects the skills create.
	/// </summary>
	public static class Effect
	{
		/// <summary>
		/// How a coin moves after it comes out: at a fixed speed, eased by tweenPow, or thrown up
		/// at speed and pulled down by gravityCoefficient.
		/// </summary>
		public enum MovePattern
		{
			STRAIGHT,
			TWEEN,
			GRAVITY,
		}
	}
}
