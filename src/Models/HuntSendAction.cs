
/*
 * Sends help for the hunt with the given userHuntId. Execution opens help on the session's
 * reserved hunt when there is one, and it always succeeds. HuntHelpSend returns null without
 * executing unless the session has a current hunt or a reserved hunt.
 */
namespace President.Models
{
    [PresidentAction(ActionType.Hunt_send)]
    [FriendSocialActionAttibute]
    [NotNeedSenderObject]
    public class HuntSendAction : PresidentAction
    {
        [SerializableField("userHuntId", "開催されているネコイベントのID")]
        protected int m_userHuntId;

        public HuntSendAction() {}

        public HuntSendAction( int userHuntId) {
            m_userHuntId = userHuntId;
        }

        /// <summary>
        /// Read-only access to the hunt id the action was created with.
        /// </summary>
        public int userHuntId { get { return m_userHuntId; } }

        public override bool ExecuteImpl(UserModel context)
        {
            // Opens the help of the reserved hunt, if any; the creation guard also allows it to be
            // null when hunt is set.
            if (currentSession.reservedHunt != null)
                currentSession.reservedHunt.OpenHelp();
            return true;
        }
    }

    static class HuntSendActionExtensions
    {
        public static HuntSendAction HuntHelpSend(this IHasUserExecutor user, int userHuntId){ 
            // When both hunt slots are empty, nothing is created or sent.
            if (Session.current.hunt == null && Session.current.reservedHunt == null) return null;
            var action = new HuntSendAction(userHuntId);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
