namespace President.Grid
{
	/// <summary>The states of a PromotionController.</summary>
	public static class PromotionControllerStates
	{
		public abstract class State
		{
		}

		/// <summary>No promotion is going on.</summary>
		public class NoneState : State
		{
		}

		/// <summary>The building is being promoted and waits for completion.</summary>
		public class PromotingState : State
		{
		}

		/// <summary>The promotion has completed and its effect is playing.</summary>
		public class EffectState : State
		{
		}
	}
}
