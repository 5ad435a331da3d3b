/*
 * Holds at most one current LightWeightState, leaving the old state before entering the next one.
 */
namespace President
{
	public class StateHolder : IStateHolder
	{
		private LightWeightState m_state;

		public LightWeightState state { get { return m_state; } }

		public void Enter(LightWeightState state)
		{
			Leave();
			m_state = state;
			state.Enter();
		}

		public void Leave()
		{
			var state = m_state;
			if (state == null) return;

			// The field is cleared before Leave runs, so state reads null while the old state is
			// leaving.
			m_state = null;
			state.Leave();
		}
	}
}
