/*
 * Computes a coin bonus from buildings of the skill's listed types that lie inside a building's
 * effect area, and pays it when the skill's invoke callback runs. PrepareImpl gathers the targets
 * into m_targetBuildings and stores the scaled total in m_coin. ExecuteImpl starts the cool time
 * and emits SKILL_INVOKE with those targets and a callback that applies the coin through GetFee.
 * ExecuteImpl reads the list that PrepareImpl fills, and that list is not a serialized field.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    [PresidentAction(ActionType.BuildingSkill_getCoinRangeCommercial, "範囲内の指定Type建物から一定時間コインを大量にゲットする")]
    [MultiPlayAction(true)]
    public class GetCoinRangeBuildingTypeAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("coin")]
        protected XorInt m_coin;
        protected List<BuildingModel> m_targetBuildings = new List<BuildingModel>();

        public GetCoinRangeBuildingTypeAction()
        {
        }

        public GetCoinRangeBuildingTypeAction(BuildingModel building) : base(building)
        {
        }

        public PriceModel coin
        {
            get
            {
                return new PriceModel((int) m_coin, 0, 0);
            }
        }

        public override bool PrepareImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            var skill = building.def.activeSkill as Skills.GetCoinRangeBuildingTypesSkill;
            var coin = 0;
            foreach (var targetType in skill.skillParam.buildingTypes)
            {
                // When VersionContext is compatible with 101, every building in user.buildings is
                // a candidate; otherwise only the entries under userBuildings[user] are.
                var buildings = VersionContext.IsCompatibleWith(101) ? user.buildings.ToList() : user.buildings.userBuildings[user].ToList();
                // Keeps available buildings other than the skill building whose type matches and
                // whose area overlaps the skill building's effect area.
                var targetBuildings = buildings.Available().
                    Where(x => x != building).
                    Where(x => x.def.type == targetType).
                    Where(x => building.GetEffectArea().IsCollided(x.GetArea()));
                foreach (BuildingModel bm in targetBuildings)
                {
                    var param = bm.buildingParam;
                    var increaseCoin = (VersionContext.IsCompatibleWith(107) && skill.skillParam.effectPassive) ? bm.GetIncreaseCoin() : param.GetIncreaseCoin();
                    // Example: increaseCoin 100, increaseTime 10 s, skill time 5 s and value 50
                    // give 100 / (10 * 5) * 50 = 100, truncated to int for each building before it
                    // is added.
                    coin += (int)((increaseCoin / (param.increaseTime.TotalSeconds * skill.skillParam.time.TotalSeconds)) * skill.skillParam.value);
                    m_targetBuildings.Add(bm);
                }
            }
            // Divides by the area's time scale; the success check below uses the total before this
            // division.
            m_coin = (XorInt)(coin / currentSession.areaSetting.timeScale);
            // Returns false when no matching building adds a positive amount.
            return coin > 0;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            var skill = building.def.activeSkill as Skills.GetCoinRangeBuildingTypesSkill;
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            // The coin is applied only inside the callback passed to SKILL_INVOKE, and coinReward
            // reports the same amount.
            user.Emit(
                UserModel.EventType.SKILL_INVOKE,
                new Grid.SkillInvokeContext(
                    building,
                    m_targetBuildings,
                    () => user.GetFee(coin, 1f),
                    null
                )
                {
                    time = skill.skillParam.time,
                    coinReward = new CoinReward() { value = coin.coin },
                }
            );
            
            return true;
        }
    }

    internal static class GetCoinRangeBuildingTypeActionExtensions
    {
        public static GetCoinRangeBuildingTypeAction GetCoinBuildingTypesSkill(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinRangeBuildingTypeAction(building));
        }
    }
}
