/*
 * Runs actions locally against a proxy user, with no lock. Each action is queued for a later sync,
 * started, prepared and executed at once, and OnCompleteExecution later drains the queue and syncs
 * whatever has not finished. Try runs one step through Do; on an error it reports a client error
 * and finishes the action, which stops the remaining steps. In multiplayer sessions, only action
 * types that carry the multiplayer attribute are run.
 */
using System;
using System.Collections.Generic;
using President.Models;

namespace President.Networking
{
    public class SinglePlayExecutor : PresidentExecutor
    {
        protected Queue<ActionBase<UserModel>> m_syncQueue = new Queue<ActionBase<UserModel>>();
		private bool isMulti { get { return m_session.isMulti; } }

        public SinglePlayExecutor(Session session) : base(session) {
        }

		public override bool ShouldLock() {
            return false;
        }

        /// <summary>
        /// Returns false after reporting and finishing the action, so callers stop at the first
        /// failed step.
        /// </summary>
        protected bool Try(Func<UserModel, bool> method, ActionBase<UserModel> action) {
            var e = Do(() => {
                return method(action.executingContext);
            });
            if (e != null)
            {
                DetectError(
                    new ClientError(string.Format("{0} failed: {1}, {2}", method, action, e)) 
                );
                action.Finish(action.executingContext);
                return false;
            }
            return true;
        }

        protected override void ExecuteImpl(UserModel proxyUser, ActionBase<UserModel> action) {
            action.self = Session.current.user;
            action.executingContext = proxyUser;

			if( isMulti&&action.GetType().GetAttribute<MultiPlayActionAttribute>() == null ) {
				// マルチプレイではスキップ
				return;
			}

            // Queued before Prepare, so an action whose prepare or execute fails is still dequeued
            // later and then skipped by the finished check.
            m_syncQueue.Enqueue(action);
            StartAction(action, action.self);

            if (!Try(action.Prepare, action))
                return;

            ExecuteAction (action, action.self, false, true);

            if (!Try(action.Execute, action))
                return;
        }

        public override void OnCompleteExecution()
        {
            while (m_syncQueue.Count > 0)
            {
                var action = m_syncQueue.Dequeue();

                // Actions already finished, for example by a failed Try, are dropped without
                // syncing.
                if (action.finished)
                    continue;
                
                if (!Try(action.Sync, action))
                    continue;

                // The action is finished only when its sync reports completion, not when Sync
                // returns.
                action.OnCompleteSync += (ActionBase act) =>
                {
                    action.Finish(action.executingContext);
                };
            }
        }
    }
}
