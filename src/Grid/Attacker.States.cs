using System;
using UnityEngine;
using President.Attackers;

namespace President.Grid
{
	public partial class Attacker
	{
		/// <summary>
		/// Switches to the state component of type S: every other state is disabled, init runs on
		/// S, and S is enabled, which starts it. False when the attacker has no such state.
		/// </summary>
		public bool TryEnter<S>(Action<S> init = null) where S : AttackerState
		{
			S next = null;
			if (states != null)
			{
				foreach (var state in states)
				{
					if (next == null && state is S) next = (S)state;
				}
			}
			if (next == null) next = GetComponent<S>();
			if (next == null) return false;

			if (states != null)
			{
				foreach (var state in states)
				{
					if (state != null && state != next) state.enabled = false;
				}
			}

			// Re-entering the current state restarts it.
			next.enabled = false;
			if (init != null) init(next);
			next.enabled = true;
			return true;
		}
	}
}
