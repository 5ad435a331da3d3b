/*
 * Sends each action down one of two paths, chosen by its friend social attribute. Types marked as
 * not local-for-me take the friend path. That path checks compatibility, prepares and syncs the
 * action without executing it locally, and stores it in the pending map under its hash. All other
 * actions run the local queue, start, prepare and execute sequence. On the friend path, a failed
 * prepare or sync marks the sync as failed and finishes the action.
 */
using System;
using President.Models;

namespace President.Networking
{
	public class SocialActionExecutor : MultiPlayExecutor
	{
		public SocialActionExecutor(Session session) : base(session) {
		}

        /// <summary>
        /// Executes the action implementation. You must override this method to extend the executor functionality.
        /// </summary>
		protected override void ExecuteImpl(UserModel context, ActionBase<UserModel> action) {

			FriendSocialActionAttibute att = action.GetType().GetAttribute<FriendSocialActionAttibute>();

			// Actions with no attribute at all also take the local path.
			if( att != null && att.isLocalActionForMe == false ) {
				ExecuteFriendAction( context, action );
			} else {
				SingleExecute( context, action );
			}
		}
		
		protected void SingleExecute(UserModel proxyUser, ActionBase<UserModel> action) {
			action.self = Session.current.user;
			action.executingContext = proxyUser;

			m_syncQueue.Enqueue(action);
			StartAction(action, action.self);

			if (!Try(action.Prepare, action))
				return;
			
			ExecuteAction (action, action.self, false, true);
			
			if (!Try(action.Execute, action))
				return;
		}

		protected override bool isAlreadyDoneAction( ActionBase<UserModel> action ) {
			PresidentAction presAction = action as PresidentAction;
			if( presAction == null ) {
				return false;
			}
			// An action counts as already done only when it is a PresidentAction issued by the
			// current user.
			return presAction.userId == Session.current.user.id;
		}

		private void ExecuteFriendAction( UserModel context, ActionBase<UserModel> action ) {
			
			// Incompatible actions are reported and finished before any state is touched.
			if(!CanExecute(action)) {
				DetectedIncompatibleAction();
				action.Finish(action.executingContext);
				return;
			}

			action.self = Session.current.user;
			action.executingContext = context;

			StartAction(action, action.self);
			
			Exception e = null;
			
			if( (e = Do( ()=> action.Prepare( context ) )) == null ) {
				// Sync is wrapped in a lambda that returns true so it fits the value-returning
				// delegate form that Do is called with.
				if( (e=Do(()=>{action.Sync(context);return true;})) == null ) {
					m_pendingActions[action.hash] = action;
				} else {
					action.FailSync();
					action.Finish(context);
				}
			} else {
				action.FailSync();
				action.Finish(context);
			}
			
		}
	}
}
