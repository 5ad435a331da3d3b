/*
 * Two friend social actions built around building boosts. When HelpSendAction runs for a context
 * that isn't manageable while in one's own city, it calls HelpRecv on the session user. That
 * creates and executes a HelpRecvAction with the context as the visitor. HelpRecvAction moves a
 * build or promotion start time back by one hour and plays a gold effect if the building is on the
 * grid. The extension methods build each action and run it through UserActionExecutions.Execute.
 */
using System;
using President.Grid;

namespace President.Models
{
    /// <summary>
	/// Sendして一時間boostされるクラスです。
    /// </summary>
    [PresidentAction(ActionType.Social_sendBoost)]
	[FriendSocialActionAttibute]
	[VersionAttribute(105)]
    [NotNeedSenderObject]
    public class HelpSendAction : PresidentAction
    {
        [SerializableField("hash")]
        protected CollectionManager<BuildingModel>.Ref m_building;
        [SerializableField("ownerUserId")]
        protected Users.Ref m_owner;

        public HelpSendAction() {}
        /// <summary>
        /// Stores only references, the building by hash and the owner by user.
        /// </summary>
        public HelpSendAction(BuildingModel building, UserModel owner) {
            m_building = building.Reference();
            m_owner = (Users.Ref)owner;
        }

		public override bool ExecuteImpl( UserModel context ) {
            var building = m_building.GetValue(currentSession.buildings);
            if (IsManageable(context)) {
            } else if(currentSession.isMyCity) {
				// Passes the executing context as the visitor and the building looked up by hash.
				Session.current.user.HelpRecv(building, context);
            }
            return true;
        }
    }

    /// <summary>
	/// Recvして一時間boostされるクラスです。
    /// </summary>
	[PresidentAction(ActionType.Social_recvBoost)]
	[FriendSocialActionAttibute]
	[VersionAttribute(105)]
    [NotNeedSenderObject]
    public class HelpRecvAction : BuildingAction
    {
        [SerializableField("visitorUserId")]
        protected Users.Ref m_visitor;

        public HelpRecvAction() {}
        public HelpRecvAction(BuildingModel building, UserModel visitor) : base(building) {
            m_visitor = (Users.Ref)visitor;
        }

        /// <summary>
        /// One hour, made from hours 1, minutes 0, seconds 0.
        /// </summary>
        static readonly TimeSpan BoostTime = new TimeSpan(1, 0, 0);
        public override bool ExecuteImpl( UserModel context ) {
            var building = target.GetValue(currentSession.buildings);
            // Only one phase gets the boost: construction if it can't complete yet, otherwise
            // promotion if it can't complete yet. For example, a build started at 10:00 moves to
            // 09:00, so one more hour counts as elapsed. Phases that can already complete are left
            // untouched.
            if(!building.completed && !building.isCompletable) {
                building.buildStartedAt -= BoostTime;
            } else if(building.isPromoting && !building.isPromotionCompletable) {
                building.promotion.startedAt -= BoostTime;
            }

			// Retrieve may give null when the building has no grid view, and then the effect is
			// skipped.
			var buildingGridView = SingletonBehaviour<GridFacade>.Instance.Retrieve(building);
			if (buildingGridView != null) {
				SingletonBehaviour<GridFacade>.Instance.PlayGoldUseEffect(buildingGridView);
			}

            return true;
        }
    }

	static class HelpActionExtensions
	{
		public static HelpSendAction HelpSend(this IHasUserExecutor user, BuildingModel building, UserModel owner){
			return UserActionExecutions.Execute(user, new HelpSendAction(building, owner));
		}
		public static HelpRecvAction HelpRecv(this IHasUserExecutor user, BuildingModel building, UserModel visitor){
            return UserActionExecutions.Execute(user, new HelpRecvAction(building, visitor));
		}
	}
}
