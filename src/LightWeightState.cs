namespace President
{
	/// <summary>
	/// A plain (non-component) state kept by an IStateHolder.
	/// </summary>
	public abstract class LightWeightState
	{
		public bool isActiveState { get; private set; }

		internal void Enter()
		{
			isActiveState = true;
			EnterImpl();
		}

		internal void Leave()
		{
			isActiveState = false;
			LeaveImpl();
		}

		protected virtual void EnterImpl()
		{
		}

		protected virtual void LeaveImpl()
		{
		}
	}

	/// <summary>
	/// A lightweight state of an owner that holds its states in a StateHolder.
	/// </summary>
	public abstract class LightWeightState<T> : LightWeightState where T : class, IHasStateHolder
	{
		public T manager { get; internal set; }

		/// <summary>
		/// Leaves this state for a sibling S of the same owner.
		/// </summary>
		protected S Enter<S>() where S : LightWeightState<T>, new()
		{
			return manager.LState().Enter<S>();
		}
	}
}
