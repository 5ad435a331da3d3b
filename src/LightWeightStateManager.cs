namespace President
{
	/// <summary>
	/// Switches the lightweight states of one owner, through the owner's StateHolder.
	/// </summary>
	public struct LightWeightStateManager<T> where T : class, IHasStateHolder
	{
		private readonly T m_owner;

		public LightWeightStateManager(T owner)
		{
			m_owner = owner;
		}

		public S Enter<S>() where S : LightWeightState<T>, new()
		{
			var state = new S();
			state.manager = m_owner;
			m_owner.GetStateHolder().Enter(state);
			return state;
		}

		public void Leave()
		{
			m_owner.GetStateHolder().Leave();
		}
	}
}
