/*
 * Removes meteorites as a building skill. The constructor records a reference to every
 * MeteoriteAbilityModel in the current session's abilities. ExecuteImpl starts the building's
 * cooldown, resolves those references against the session's abilities and removes each resolved
 * ability. The set of meteorites is fixed when the action is built, not when it runs.
 */
using System.Linq;
using System.Collections.Generic;
using President.Grid;
using President.Models.Skills;

namespace President.Models
{
    [PresidentAction(ActionType.BuildingSkill_protectMeteorite, "隕石落下を阻止する")]
    [MultiPlayAction(false)]
    public class DefenseMeteoriteAction : SingleTargetAction<BuildingModel>
    {
        /// <summary>
        /// Serialized references to the meteorite abilities found when the action was built.
        /// </summary>
        [SerializableField("deleteAbilityList")]
        protected List<CollectionManager<AreaAbilityModel>.Ref> m_deleteList;

        public DefenseMeteoriteAction() { }
        public DefenseMeteoriteAction(BuildingModel building) : base(building)
        {
            // An empty list is stored when no meteorite exists, and then ExecuteImpl removes
            // nothing.
            m_deleteList = currentSession.abilities
                .OfType<MeteoriteAbilityModel>()
                .Select(x => new CollectionManager<AreaAbilityModel>.Ref(x))
                .ToList();
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var buildingModel = GetValue(user.buildings);

            buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);
            // All references are resolved into an array before any removal starts, so removing one
            // ability can't disturb the lookups for the rest.
            var deleteModels = m_deleteList.Select(x => x.GetValue(currentSession.abilities)).ToArray();

            foreach (var deleteModel in deleteModels)
            {
                currentSession.abilities.Remove(deleteModel);
            }

            return true;
        }
    }

    static class DefenseMeteoriteActionExtensions
    {
        public static DefenseMeteoriteAction DefenceMeteorite(this IHasUserExecutor user, BuildingModel building)
        {
            return user.Execute(new DefenseMeteoriteAction(building));
        }
    }
}
