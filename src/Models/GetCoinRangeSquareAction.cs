/*
 * Grants coin for every grid square covered by people-supplying buildings inside a building's
 * effect area. The constructor selects those buildings, sums the sizes of their areas and fixes
 * m_coin. ExecuteImpl starts the cool time and emits SKILL_INVOKE. That event's callback applies
 * m_coin through GetFee, and its coinReward shows the same amount.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    [PresidentAction(ActionType.BuildingSkill_getCoinRangeHouseSquares)]
    [MultiPlayAction(true)]
    public class GetCoinRangeSquareAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("coin")]
        protected int m_coin;
        /// <summary>
        /// Not serialized. An instance made by the parameterless constructor keeps the empty list,
        /// so its SKILL_INVOKE carries no target buildings.
        /// </summary>
        private List<BuildingModel> m_buildings = new List<BuildingModel>();

        public GetCoinRangeSquareAction()
        {
        }

        public GetCoinRangeSquareAction(BuildingModel building) : base(building)
        {
            m_buildings = new List<BuildingModel>();
            var area = building.GetEffectArea();
            var currentUser = Session.current.user;
            // Compatibility with 101 widens the candidates to all of currentUser.buildings instead
            // of only the userBuildings entry.
            var buildings = VersionContext.IsCompatibleWith(101) ? currentUser.buildings.ToList() : currentUser.buildings.userBuildings[currentUser].ToList();

            m_buildings = buildings.Available().
                                Where(x => x.IsPeopleSupplier()).
                                Where(x => x.GetArea().IsCollided(area)).ToList();
            var skill = building.def.activeSkill as Skills.GetCoinRangeBuildingSquaresSkill;
            var buildingSquareCount = 0;
            foreach (BuildingModel targetBuilding in m_buildings)
            {
                // Adds each area's Count. Areas of 4 and 9 give 13, and value 10 then makes m_coin
                // 130 after truncation to int.
                buildingSquareCount += targetBuilding.GetArea().Count;
            }
            var value = skill.skillParam.value;
            m_coin = (int)(buildingSquareCount * value);
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            var skill = building.def.activeSkill as Skills.GetCoinRangeBuildingSquaresSkill;
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);

            user.Emit(
                UserModel.EventType.SKILL_INVOKE,
                new Grid.SkillInvokeContext(
                    building,
                    m_buildings,
                    () => user.GetFee(new PriceModel(m_coin, 0, 0), 1f),
                    null
                )
                {
                    coinReward = new CoinReward() { value = m_coin },
                }
            );
            
            return true;
        }
    }

    internal static class GetCoinRangeSquareActionExtensions
    {
        public static GetCoinRangeSquareAction GetCoinRangeSquare(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetCoinRangeSquareAction(building));
        }
    }
}
