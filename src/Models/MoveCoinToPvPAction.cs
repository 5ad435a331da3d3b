/*
 * Applies a caller-chosen coin amount to the user through GetFee and starts the building's
 * active-skill cool time. The action is marked MultiPlayAction(false).
 */
namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.BuildingSkill_moveCoinfFromSingle, "シングルのコインをPvPへ移動する")]
    public class MoveCoinToPvPAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("coin")]
        protected int m_coin;
        public MoveCoinToPvPAction()
        {

        }

        public MoveCoinToPvPAction(BuildingModel building, int coin) : base(building)
        {
            // The amount comes from the caller, not from the skill, and is serialized as "coin".
            m_coin = coin;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            user.GetFee(new PriceModel(m_coin, 0, 0), 1);
            return true;
        }
    }

    internal static class MoveCoinToPvPActionExtensions
    {
        public static MoveCoinToPvPAction MoveCoinToPvP(this IHasUserExecutor user, BuildingModel building, int coin)
        {
            return UserActionExecutions.Execute(user, new MoveCoinToPvPAction(building, coin));
        }
    }
}
