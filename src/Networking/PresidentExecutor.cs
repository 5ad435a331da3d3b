using President.Models;

namespace President.Networking
{
	/// <summary>
	/// Executor of a session's actions on its users. Actions made by others (received from the
	/// server) come in through Dispatch.
	/// </summary>
	public abstract class PresidentExecutor : Executor<UserModel>
	{
		protected Session m_session;

		protected PresidentExecutor(Session session)
		{
			m_session = session;
		}

		/// <summary>
		/// Tells the dispatcher that the action ran: combined when it ran as part of another one,
		/// speculative when it ran locally before the server confirmed it.
		/// </summary>
		protected void ExecuteAction(ActionBase<UserModel> action, UserModel context, bool combined, bool speculative)
		{
			if (m_session.dispatcher != null)
			{
				m_session.dispatcher.Executed(action, context, combined, speculative);
			}
		}

		/// <summary>
		/// Runs an action received from the server for the user who made it.
		/// </summary>
		public virtual void Dispatch(PresidentAction action)
		{
			action.isRemoteAction = true;
			ExecuteRemote(action.executingContext, action);
		}

		/// <summary>
		/// Runs a received action to its end: it is confirmed already, so it succeeds at once.
		/// </summary>
		protected void ExecuteRemote(UserModel context, ActionBase<UserModel> action)
		{
			action.self = m_session.user;
			action.executingContext = context;
			StartAction(action, action.self);

			var e = Do(() => action.Prepare(context));
			if (e == null)
			{
				ExecuteAction(action, action.self, false, false);
				e = Do(() => action.Execute(context));
			}
			if (e != null)
			{
				DetectError(new ClientError(string.Format("remote action failed: {0}, {1}", action, e)));
			}
			action.Success();
			action.Finish(context);
		}
	}
}
