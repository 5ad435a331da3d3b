using System;
using UnityEngine;

namespace President
{
	/// <summary>
	/// A state of a MonoBehaviour owner, kept as a component on the owner's GameObject. The owner's
	/// StateManager adds it, runs the init callback, then Enter; Leave runs LeaveImpl and, for a
	/// [DestroyableState] class, destroys the component (others stay, disabled, for the next visit).
	/// </summary>
	public abstract class State<TOwner> : MonoBehaviour where TOwner : MonoBehaviour
	{
		private bool m_frozen;

		public TOwner manager { get; internal set; }

		public bool isActiveState { get; private set; }

		/// <summary>
		/// A frozen state takes no more transitions: Enter of a sibling is ignored until the
		/// owner is rebuilt (Main freezes the state while an error reboots the game).
		/// </summary>
		public bool isFrozen { get { return m_frozen; } }

		public bool isDestroyable
		{
			get { return Attribute.IsDefined(GetType(), typeof(DestroyableStateAttribute), true); }
		}

		public virtual void Enter()
		{
			isActiveState = true;
			enabled = true;
			EnterImpl();
		}

		public virtual void Leave()
		{
			isActiveState = false;
			LeaveImpl();
			// No more updates, also for a state destroyed at the frame's end.
			enabled = false;

			if (isDestroyable)
			{
				Destroy(this);
			}
		}

		protected virtual void EnterImpl()
		{
		}

		protected virtual void LeaveImpl()
		{
		}

		/// <summary>
		/// Leaves this state for a sibling S of the same owner; init runs before S's EnterImpl.
		/// </summary>
		public S Enter<S>(Action<S> init = null) where S : State<TOwner>
		{
			return manager.State().Enter<S>(init);
		}

		public void Freeze()
		{
			m_frozen = true;
		}
	}
}
