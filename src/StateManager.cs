using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace President
{
	/// <summary>
	/// The state machine of one owner: holds its current State and switches between states, which
	/// live as components on the owner's GameObject. One per owner; the State() extension finds it.
	/// </summary>
	public class StateManager<T> where T : MonoBehaviour
	{
		private static readonly Logger logger = new Logger("president.state_manager");
		private static readonly ConditionalWeakTable<T, StateManager<T>> s_managers = new ConditionalWeakTable<T, StateManager<T>>();

		private readonly T m_owner;
		private State<T> m_current;

		public StateManager(T owner)
		{
			m_owner = owner;
			s_managers.AddOrUpdate(owner, this);
		}

		public static StateManager<T> Of(T owner)
		{
			StateManager<T> manager;
			if (!s_managers.TryGetValue(owner, out manager))
			{
				manager = new StateManager<T>(owner);
			}
			return manager;
		}

		public T owner { get { return m_owner; } }

		public State<T> current { get { return m_current; } }

		public S Enter<S>(Action<S> init = null) where S : State<T>
		{
			if (m_current != null && m_current.isFrozen)
			{
				logger.Warning("{0} is frozen; {1} is not entered", m_current.GetType().Name, typeof(S).Name);
				return null;
			}

			Leave();

			var state = Acquire<S>();
			state.manager = m_owner;
			m_current = state;

			if (init != null)
			{
				init(state);
			}
			state.Enter();
			return state;
		}

		public void Leave()
		{
			var state = m_current;
			if (state == null) return;

			m_current = null;
			state.Leave();
		}

		/// <summary>
		/// A destroyable state is a new component on every entry, since the one left may still be
		/// waiting for its end-of-frame destruction; any other state reuses its component.
		/// </summary>
		private S Acquire<S>() where S : State<T>
		{
			var gameObject = m_owner.gameObject;

			if (!Attribute.IsDefined(typeof(S), typeof(DestroyableStateAttribute), true))
			{
				var kept = gameObject.GetComponents<S>().FirstOrDefault(x => x.GetType() == typeof(S));
				if (kept != null)
				{
					return kept;
				}
			}

			return gameObject.AddComponent<S>();
		}
	}
}
