/*
 * An attack action executor that reuses the social executor but reports through ShouldLock that it
 * never needs a lock.
 */
using President.Models;

namespace President.Networking
{
    public class AttackActionExecutor : SocialActionExecutor
    {
        public AttackActionExecutor(Session session) : base(session)
        {
        }

        public override bool ShouldLock()
        {
            return false;
        }
    }
}
