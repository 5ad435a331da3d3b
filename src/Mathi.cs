/*
 * Integer helpers; Floor rounds down before the cast, so -1.5 gives -2, where a plain cast would
 * give -1.
 */
using System;

namespace President
{
	/// <summary>
	/// Integer maths.
	/// </summary>
	public static class Mathi
	{
		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static int Floor(float value)
		{
			return (int)Math.Floor(value);
		}

		public static int Floor(double value)
		{
			return (int)Math.Floor(value);
		}
	}
}
