/*
 * Syncs hunt state with a friend's session. The constructor stores only the hunt id and owner.
 * Execution passes m_hunt to the session's SetHunt.
 */
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute]
    [NotNeedSenderObject]
    [PresidentAction(ActionType.Hunt_sync)]
	[VersionAttribute(3)]
	public class HuntSyncAction : PresidentAction
	{
        [SerializableField("userHuntId")]
        private XorInt m_id;
        [SerializableField("toUserId")]
        private Users.Ref m_owner;
        /// <summary>
        /// No constructor here sets m_hunt. Its value at execution, possibly null, comes only from
        /// the hunt field read in, since that field is marked DontSerialize and OverwriteField.
        /// </summary>
        [SerializableField("hunt")][OverwriteField][DontSerialize]
        private HuntingModel m_hunt;

        public HuntSyncAction() {}

        public HuntSyncAction(HuntingModel hunt, UserModel owner) {
            this.m_id = (XorInt)hunt.id;
            this.m_owner = (Users.Ref)owner;
        }

        public override bool ExecuteImpl( UserModel context ) {
            currentSession.SetHunt(m_hunt);
            return true;
        }
	}

    static class HuntSyncActionExtensions
    {
        public static HuntSyncAction HuntSync(this IHasUserExecutor user, HuntingModel hunt, UserModel owner) {
            return UserActionExecutions.Execute(user, new HuntSyncAction(hunt, owner));
        }
    }
}
