/*
 * Restarts periodic generation on a building by resetting its generation ability, and creates that
 * ability if the building has none. The constructor chooses the serialized ability hash.
 * ExecuteImpl starts the cool time, edits the ability inside a Modify scope and emits SKILL_INVOKE
 * with a no-op callback.
 */
using System.Linq;

namespace President.Models
{
    [PresidentAction(ActionType.BuildingSkill_startGenerateAttacker)]
    [MultiPlayAction(false)]
    public class StartGenerateAttackerActiveSkillAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("abilityHash")]
        protected string m_abilityHash;
        public StartGenerateAttackerActiveSkillAction()
        {

        }
        public StartGenerateAttackerActiveSkillAction(BuildingModel building) : base(building)
        {
            // An existing ability of this type keeps its hash; a new hash is generated only when
            // none is found.
            var ability = building.abilities.OfType<GenerateAttackerAbilityModel>().FirstOrDefault();
            if(ability == null)
            {
                m_abilityHash = HashGenerator.defaultGenerator.Generate();
            }
            else
            {
                m_abilityHash = ability.hash;
            }
        }
        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            // A target that no longer resolves makes the action return false.
            if(building == null)
            {
                return false;
            }
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            GenerateAttackerAbilityModel model;
            // The ability lookup, creation and reset all happen inside the Modify scope opened on
            // the building.
            using (user.buildings.Modify(building))
            {
                model = building.generateAttackerAbility;
                if (model == null)
                {
                    // A new ability starts at the action's time, ends at DateTimeUtil.Never and
                    // uses the hash chosen in the constructor.
                    model = new GenerateAttackerAbilityModel(time, DateTimeUtil.Never, m_abilityHash);
                    building.abilities.Add(model);
                }
                // Resets the last generation time to the earliest DateTime and the count to zero,
                // whether the ability is new or existing.
                model.lastGenerateAt = System.DateTime.MinValue;
                model.generateAttackerCount = 0;
            }
            var context = new Grid.SkillInvokeContext(building, null, () => { return; }, null );
            user.Emit(UserModel.EventType.SKILL_INVOKE, context);
            return true;
        }
    }

    internal static class StartGenerateAttackerActiveSkillActionExtensions
    {
        public static StartGenerateAttackerActiveSkillAction StartGenerateAttacker(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new StartGenerateAttackerActiveSkillAction(building));
        }
    }
}
