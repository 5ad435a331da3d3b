/*
 * Grants coin in proportion to the people in buildings that overlap a building's effect area,
 * capped by the skill's limit. The constructor counts those people and fixes m_coin. PrepareImpl
 * adds that amount directly to user.coin. ExecuteImpl starts the cool time and emits SKILL_INVOKE
 * with the overlapping buildings and no callbacks.
 */
using System.Linq;
using System.Collections.Generic;

namespace President.Models
{
    [MultiPlayAction(true)]
    [PresidentAction(ActionType.BuildingSkill_getCoinRangePeople)]
    public class GetCoinRangePeopleAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("coin")]
        protected int m_coin;
        /// <summary>
        /// Deferred query over the overlapping buildings. It is null on an instance made by the
        /// parameterless constructor, so ExecuteImpl rebuilds it.
        /// </summary>
        IEnumerable<BuildingModel> buildings;

        public GetCoinRangePeopleAction()
        {
        }

        public GetCoinRangePeopleAction(BuildingModel building) : base(building)
        {
            var area = building.GetEffectArea();
            // Tests every building in the current user's entry for overlap, with no availability
            // filter and no exclusion of the skill building itself.
            buildings = Session.current.buildings.userBuildings[currentSession.user].Where(x => x.GetArea().IsCollided(area));
            var skill = building.def.activeSkill as Skills.GetCoinRangePeopleSkill;
            var totalPeople = 0;
            foreach (BuildingModel targetBuilding in buildings)
			{
                totalPeople += targetBuilding.GetCurrentPeople();
            }

            var value = skill.skillParam.value;
            var limit = skill.skillParam.limit;
            // Example: 120 people at value 0.5 give 60. A limit of 50 caps that at 50, while a
            // limit of 0 or less leaves it uncapped.
            var coin = (int)(totalPeople * value);
            if (limit > 0 && coin > limit)
            {
                coin = limit;
            }
            m_coin = coin;
        }

        public override bool PrepareImpl(UserModel user)
        {
            user.coin += m_coin;
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            if (buildings == null)
            {
                var area = building.GetEffectArea();
                buildings = Session.current.buildings.userBuildings[user].Where(x => x.GetArea().IsCollided(area));
            }
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            // ToList evaluates the deferred query here, so the event carries the buildings as they
            // are at execution.
            user.Emit(
                UserModel.EventType.SKILL_INVOKE,
                new Grid.SkillInvokeContext(building, buildings.ToList(), null, null)
            );
            
            return true;
        }
    }

    internal static class GetCoinRangePeopleActionExtensions
    {
        public static GetCoinRangePeopleAction GetCoinRangePeople(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinRangePeopleAction(building));
        }
    }
}
