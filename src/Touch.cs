using UnityEngine;

namespace President
{
	/// <summary>
	/// One finger on the screen, from a touch or from the mouse.
	/// </summary>
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}
	}
}
