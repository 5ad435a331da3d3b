/*
 * Puts every building of the skill's target definition inside the skill building's effect area
 * into high-speed coin collection for the skill's duration. The constructor resolves the targets
 * and gives each a fresh ability hash, stored in the serialized list. PrepareImpl rejects an empty
 * list. ExecuteImpl applies HighSpeedCollect to each target that still resolves, then starts the
 * cool time and emits SKILL_INVOKE.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    [MultiPlayAction(true)]
    [PresidentAction(ActionType.BuildingSkill_highSpeedCollectCoin)]
    public class HighSpeedCollectCoinAction : SingleTargetAction<BuildingModel>
    {
        /// <summary>
        /// Set by the building constructor; a deserialized instance resolves it from the target
        /// building in ExecuteImpl.
        /// </summary>
        Skills.HighSpeedCollectCoinSkill skill;

        [Optional, SerializableField("buildingHashes")]
        public List<SetBuildingAbility> highSpeedCollectBuildingList = new List<SetBuildingAbility>();

        public HighSpeedCollectCoinAction()
        {

        }
        public HighSpeedCollectCoinAction(BuildingModel building) : base(building)
        {
            skill = building.def.activeSkill as Skills.HighSpeedCollectCoinSkill;
            var area = building.GetEffectArea();
            var def = skill.skillParam.buildingDef;
            // Matches by exact definition and effect-area overlap over the current user's
            // buildings, with no availability filter.
            var targetBuildings = Session.current.buildings.userBuildings[currentSession.user].
                Where(x => x.def == def).
                Where(x => x.GetArea().IsCollided(area));
            highSpeedCollectBuildingList = targetBuildings
                .Select(x => new SetBuildingAbility(new CollectionManager<BuildingModel>.Ref(x), HashGenerator.defaultGenerator.Generate())).ToList();
        }

        public override bool PrepareImpl(UserModel context)
        {
            // Returns false when no building matched.
            return highSpeedCollectBuildingList.Any();
        }

        public override bool ExecuteImpl(UserModel user)
        {
            if (skill == null)
                skill = GetValue(user.buildings).def.activeSkill as Skills.HighSpeedCollectCoinSkill;
            foreach (var data in highSpeedCollectBuildingList)
            {
                var targetBuilding = data.buildingHash.GetValue(user.buildings);
                // A building that no longer resolves is skipped rather than failing the action.
                if (targetBuilding != null)
                {
                    // The window runs from now to now plus the skill time, with the entry's
                    // ability hash and the skill value passed along.
                    user.buildings.HighSpeedCollect(targetBuilding, TimeProvider.time, TimeProvider.time.Add(skill.skillParam.time), data.abilityHash, skill.skillParam.value);
                }
            }
            var building = GetValue(user.buildings);
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            user.Emit(UserModel.EventType.SKILL_INVOKE, new Grid.SkillInvokeContext(
                building, null
            ));
            return true;
        }
    }

    internal static class HighSpeedCollectCoinActionExtensions
    {
        public static HighSpeedCollectCoinAction HighSpeedCollectCoin(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new HighSpeedCollectCoinAction(building));
        }
    }
}
