/*
 * Gives every reader the same touches within a frame: the first read of touches in a frame builds
 * the array with Read and caches it with the frame number. When the screen has no touches, the
 * left mouse button stands in as finger 0. Its Began, Moved, Stationary and Ended phases come from
 * the button state and the movement since the last read. Update raises OnBack when Escape goes
 * down.
 */
using System;
using UnityEngine;

namespace President
{
	/// <summary>
	/// This frame's touches, the same for every reader: the screen's touches, else the mouse as one
	/// finger. Also reports the device back key.
	/// </summary>
	public class InputManager : SingletonBehaviour<InputManager>
	{
		private static readonly Touch[] s_noTouches = new Touch[0];

		private static Touch[] s_touches = s_noTouches;
		private static int s_frame = -1;
		private static bool s_mouseDown;
		private static Vector2 s_lastMouse;

		public event Action OnBack = () => { };

		public static Touch[] touches
		{
			get
			{
				// The cache matters because Read changes the mouse state, and a second Read in the
				// same frame would report zero movement.
				if (s_frame != Time.frameCount)
				{
					s_frame = Time.frameCount;
					s_touches = Read();
				}
				return s_touches;
			}
		}

		public Touch[] GetTouches()
		{
			return touches;
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnBack();
			}
		}

		private static Touch[] Read()
		{
			// While fingers touch the screen, the mouse is not read and its state stays as it was.
			if (Input.touchCount > 0)
			{
				var result = new Touch[Input.touchCount];
				for (int i = 0; i < result.Length; i++)
				{
					var t = Input.GetTouch(i);
					result[i] = new Touch(t.fingerId, t.position, t.deltaPosition, t.phase);
				}
				return result;
			}

			Vector2 mouse = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				s_mouseDown = true;
				s_lastMouse = mouse;
				// A press starts with zero delta and saves the position for the next frame's
				// delta.
				return new[] { new Touch(0, mouse, Vector2.zero, TouchPhase.Began) };
			}
			if (s_mouseDown && Input.GetMouseButtonUp(0))
			{
				s_mouseDown = false;
				return new[] { new Touch(0, mouse, mouse - s_lastMouse, TouchPhase.Ended) };
			}
			if (s_mouseDown && Input.GetMouseButton(0))
			{
				// A move from (100, 200) to (110, 200) gives a delta of (10, 0) and the phase
				// Moved; no movement gives Stationary.
				var delta = mouse - s_lastMouse;
				s_lastMouse = mouse;
				return new[] { new Touch(0, mouse, delta, delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved) };
			}
			// With no button held, this clears the flag and returns the shared empty array.
			s_mouseDown = false;
			return s_noTouches;
		}
	}
}
