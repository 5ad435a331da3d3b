/*
 * Gives MonoBehaviours and IHasStateHolder objects short access to their state machines. State
 * goes through StateManager.Of, while LState builds a new manager on every call. GetCurrentState
 * and GetCurrentLState read the current state.
 */
using UnityEngine;

namespace President
{
	public static class StateExtensions
	{
		public static StateManager<T> State<T>(this T owner) where T : MonoBehaviour
		{
			return StateManager<T>.Of(owner);
		}

		public static State<T> GetCurrentState<T>(this T owner) where T : MonoBehaviour
		{
			return StateManager<T>.Of(owner).current;
		}

		public static LightWeightStateManager<T> LState<T>(this T owner) where T : class, IHasStateHolder
		{
			return new LightWeightStateManager<T>(owner);
		}

		public static LightWeightState GetCurrentLState(this IHasStateHolder owner)
		{
			return owner.GetStateHolder().state;
		}
	}
}
