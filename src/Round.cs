using System;

namespace President
{
	/// <summary>
	/// Rounding to the nearest integer, halves away from zero.
	/// </summary>
	public static class Round
	{
		public static int ToInt(this float value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}

		public static int ToInt(this double value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}
	}
}
