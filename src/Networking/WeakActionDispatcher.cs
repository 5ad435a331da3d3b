/*
 * Keeps an estimated version that runs ahead of the confirmed one. The estimate rises by one for
 * each executed action that is neither combined nor speculative, and by one for each sync start,
 * unless the action type carries the not-sequential attribute. When the confirmed version updates,
 * the estimate resets to it. Pushing a social executor adopts the estimate as the version and
 * raises the request event.
 */
using UnityEngine;
using President.Models;

namespace President.Networking
{
    /// <summary>
    /// This dispatcher uses estimated version It uses many historical revisions of combinedActions to rebase.
    /// </summary>
    public class WeakActionDispatcher : ActionDispatcher
    {
        private int m_estimatedVersion;

        public WeakActionDispatcher(Session session, int version) : base(session, version)
        {
            m_estimatedVersion = version;
        }

        public override int estimatedVersion
        {
            get
            {
                // Reported ten behind the running count and floored at zero: a count of 4 gives 0,
                // a count of 25 gives 15.
                return Mathf.Max(m_estimatedVersion - 10, 0);
            }
        }

        public override void Executed(ActionBase<UserModel> action, UserModel context, bool combined, bool speculative)
        {
            base.Executed(action, context, combined, speculative);

            var att = action.GetType().GetAttribute<NotSequencialAttribute>();
            // An action that runs and then syncs can advance the count at both points.
            if (att == null && !combined && !speculative)
                m_estimatedVersion++;
        }

        public override void SyncStarted(ActionBase<UserModel> action)
        {
            base.SyncStarted(action);
            var att = action.GetType().GetAttribute<NotSequencialAttribute>();
            if (att == null)
                m_estimatedVersion++;
            if( action is CombinedAction) {
				AddAndClean( action as PresidentAction );
            }
        }
		
		protected override void OnUpdateVersion() {
			m_estimatedVersion = m_version;
		}
		
		public override void OnPushExecutor(PresidentExecutor executor) {
			if( executor is SocialActionExecutor ) {
				m_version = m_estimatedVersion;
				OnRequest.SafeInvoke();
			}
		}
    }
}
