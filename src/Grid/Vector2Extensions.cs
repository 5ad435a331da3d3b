using UnityEngine;

namespace President.Grid
{
	public static class Vector2Extensions
	{
		/// <summary>
		/// A grid offset as it is after a building turns: buildings have two orientations that
		/// swap width and depth, so the offset swaps x and y (turning twice gives it back).
		/// </summary>
		public static Vector2 Rotate(this Vector2 offset)
		{
			return new Vector2(offset.y, offset.x);
		}
	}
}
