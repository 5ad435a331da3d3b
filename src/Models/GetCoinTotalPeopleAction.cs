/*
 * Grants coin scaled from the user's current population, capped by the skill's limit, to one or
 * more users. The constructor fixes m_coin through the virtual GetCollectableCoin. PrepareImpl
 * adds that amount to each user yielded by the virtual GetTargetUsers. ExecuteImpl starts the cool
 * time and emits SKILL_INVOKE carrying only the coin reward.
 */
using System.Collections.Generic;

namespace President.Models
{
    [PresidentAction(ActionType.BuildingSkill_getCoinTotalPeople)]
    [MultiPlayAction(true)]
    public class GetCoinTotalPeopleAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("coin")]
        protected int m_coin;
        public GetCoinTotalPeopleAction()
        {
        }

        public GetCoinTotalPeopleAction(BuildingModel building) : base(building)
        {
            var skill = building.def.activeSkill as Skills.GetCoinTotalPeopleSkill;
            var value = skill.skillParam.value;
            var limit = skill.skillParam.limit;
            // This virtual call runs from the constructor, so an override executes before a
            // derived class's constructor body. Example: 300 people at value 0.2 give 60, and any
            // positive limit below 60 replaces it.
            var coin = (int)(GetCollectableCoin(currentSession.user) * value);
            if (limit > 0 && coin > limit)
            {
                coin = limit;
            }
            m_coin = coin;
        }

        public override bool PrepareImpl(UserModel user)
		{
            foreach (var targetUser in GetTargetUsers(user))
            {
                targetUser.coin += m_coin;
            }
            return true;
        }

        protected virtual int GetCollectableCoin(UserModel user)
        {
            return user.population.currentPeople;
        }

        /// <summary>
        /// By default the only target is the acting user; derived classes can yield more.
        /// </summary>
        protected virtual IEnumerable<UserModel> GetTargetUsers(UserModel user)
        {
            yield return user;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            user.Emit(
                UserModel.EventType.SKILL_INVOKE,
                new Grid.SkillInvokeContext(building, null, null, null)
                {
                    coinReward = new CoinReward() { value = m_coin },
                }
            );

            return true;
        }
    }

    internal static class GetCoinTotalPeopleActionExtensions
    {
        public static GetCoinTotalPeopleAction GetCoinTotalPeople(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinTotalPeopleAction(building));
        }
    }
}
