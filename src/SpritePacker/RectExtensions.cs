using UnityEngine;

namespace President.SpritePacker
{
	public static class RectExtensions
	{
		/// <summary>A rect given in parts of this rect (0..1) turned into this rect's units.</summary>
		public static Rect Denormalize(this Rect rect, Rect normalized)
		{
			return new Rect(
				rect.x + normalized.x * rect.width,
				rect.y + normalized.y * rect.height,
				normalized.width * rect.width,
				normalized.height * rect.height);
		}

		/// <summary>A rect inside this one mirrored top to bottom, as texture and UV space differ.</summary>
		public static Rect VFlip(this Rect rect, Rect inner)
		{
			return new Rect(inner.x, rect.y + rect.height - (inner.y - rect.y) - inner.height, inner.width, inner.height);
		}
	}
}
