using President.Models;

namespace President.Networking
{
	/// <summary>
	/// Replays recorded actions (a bet round, a replay): nothing is sent, and no user's resources
	/// are managed by this client.
	/// </summary>
	public class PseudoExecutor : PresidentExecutor
	{
		public PseudoExecutor(Session session) : base(session)
		{
		}

		public override bool ShouldLock()
		{
			return false;
		}

		public override bool DontManageUser()
		{
			return true;
		}

		/// <summary>
		/// Actions made while replaying are run locally only.
		/// </summary>
		protected override void ExecuteImpl(UserModel context, ActionBase<UserModel> action)
		{
			ExecuteRemote(context, action);
		}
	}
}
