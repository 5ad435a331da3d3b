/*
 * Starts a building's cool time and, when the user is manageable, requests random rewards through
 * HttpManager. In the response callback it applies each reward to the user and emits SKILL_INVOKE.
 * The building's reward event is deferred to the softComplete callback handed to that context.
 */
namespace President.Models
{
    [MultiPlayAction(true)]
    [PresidentAction(ActionType.BuildingSkill_getRandomItem)]
    public class GetRandomItemActiveSkillAction : SingleTargetAction<BuildingModel>
    {
        public GetRandomItemActiveSkillAction()
        {

        }
        public GetRandomItemActiveSkillAction(BuildingModel building) : base(building)
        {
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            // A NONE event goes out before any reward is requested.
            building.Emit(BuildingModel.EventType.NONE, null);
            // When the user is not manageable, only the cool time and the NONE event happen, and
            // true is still returned.
            if (IsManageable(user))
            {
                HttpManager.I.GetRandomItem(building.buildingParam, rewards =>
                {
                    var softComplete = new System.Action(() => {
                        building.Emit(BuildingModel.EventType.GET_RANDOM_REWARD, rewards.reward);
                    });
                    // Rewards are applied here, before softComplete raises the building's reward
                    // event.
                    foreach (var reward in rewards.reward)
                    {
                        reward.Apply(user);
                    }
                    user.Emit(UserModel.EventType.SKILL_INVOKE, new Grid.SkillInvokeContext(
                        building, null, softComplete
                    ));
                }, isMulti: currentSession.isMulti);
            }
            return true;
        }
    }

    internal static class GetRandomItemActiveSkillActionExtensions
    {
        public static GetRandomItemActiveSkillAction GetRandomItemSkill(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new GetRandomItemActiveSkillAction(building));
        }
    }
}
