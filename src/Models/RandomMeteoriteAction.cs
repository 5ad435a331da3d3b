/*
 * Places a meteorite ability on a caller-chosen area for the skill's duration. The constructor
 * stores the area and generates a hash, and both are serialized, so a replayed action creates the
 * ability with the same hash. ExecuteImpl starts the cool time and adds the new
 * MeteoriteAbilityModel to the session's abilities.
 */
namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.BuildingSkill_createMeteorite, "ランダム隕石")]
    public class RandomMeteoriteAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("area")]
        protected RectArea m_area;

        [SerializableField("abilityHash")]
        protected string m_abilityHash;

        public RandomMeteoriteAction()
        {

        }

        public RandomMeteoriteAction(BuildingModel building, RectArea area) : base(building)
        {
            m_area = area;
            m_abilityHash = HashGenerator.defaultGenerator.Generate();
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            var skill = building.def.activeSkill as Skills.RandomMeteoriteSkill;
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            // The ability window starts at the action's time and ends after the skill's time,
            // while the cool time above uses TimeProvider.time.
            var ability = new MeteoriteAbilityModel(time, time.Add(skill.skillParam.time), m_area, m_abilityHash, user);
            Session.current.abilities.Add(ability);
            return true;
        }
    }

    internal static class RandomMeteoriteActionExtensions
    {
        public static RandomMeteoriteAction RandomMeteorite(this IHasUserExecutor user, BuildingModel building, RectArea area)
        {
            return UserActionExecutions.Execute(user, new RandomMeteoriteAction(building, area));
        }
    }
}
