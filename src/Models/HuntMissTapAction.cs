
/*
 * A friend social action that is local for the acting user, because its attribute flag is true. It
 * is also marked NotSequencial and has version 3. It records the hunt id, the owner and the
 * building. When it runs, it makes the building search for a hunting target on behalf of the
 * executing context. HuntSearch builds the action and executes it.
 */
namespace President.Models
{
    [PresidentAction(ActionType.Hunt_missTap)]
    [FriendSocialActionAttibute(true)]
	[VersionAttribute(3)]
	[NotSequencial]
    public class HuntMissTapAction : PresidentAction
    {
        [SerializableField("userHuntId")]
        private XorInt m_id;
        [SerializableField("toUserId")]
        private Users.Ref m_owner;
        [SerializableField("hash")]
        private CollectionManager<BuildingModel>.Ref m_building;

		public HuntMissTapAction() {}

        public HuntMissTapAction(BuildingModel building, HuntingModel hunt, UserModel owner) {
            m_id = (XorInt)hunt.id;
            m_owner = (Users.Ref)owner;
            m_building = building.Reference();
        }

        public override bool ExecuteImpl( UserModel context ) {
            var building = m_building.GetValue(currentSession.buildings);
            // If the hash no longer resolves to a building, the search is skipped and the action
            // still succeeds.
            if (building != null) {
                building.SearchHuntingTarget(context);
            }
            return true;
        }
    }

    static class HuntMissTapActionExtensions
    {
        public static HuntMissTapAction HuntSearch(this IHasUserExecutor user, BuildingModel building, HuntingModel hunt, UserModel owner){
            return UserActionExecutions.Execute(user, new HuntMissTapAction(building, hunt, owner));
        }
    }
}
