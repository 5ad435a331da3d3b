/*
 * Puts a mining building into fever as a building skill. ExecuteImpl starts the skill building's
 * cooldown and sets fever on the mining entry for the target building until now plus the skill's
 * time. It then raises MINING_FEVER on the target, through a SKILL_INVOKE context for a manageable
 * user or directly otherwise.
 */
using System;
using System.Collections.Generic;
using President.Grid;
using President.Models.Defs;
using President.Models.Skills;
using UnityEngine;

namespace President.Models
{
    [PresidentAction(ActionType.BuildingSkill_miningFever)]
    public class FeverMiningActiveSkillAction : DoubleTargetAction<BuildingModel, BuildingModel>
	{
		public FeverMiningActiveSkillAction() { }
		public FeverMiningActiveSkillAction(BuildingModel building, BuildingModel target) : base(building, target) { }
		
		public override bool ExecuteImpl(UserModel user)
		{
			var buildingModel = GetPrimaryValue(user.buildings);

			// If the skill building can't be resolved, nothing happens and the action still
			// reports success.
			if (buildingModel != null)
			{
				var skill = buildingModel.def.activeSkill as FeverMiningActiveSkill;
				var target = GetSecondaryValue(user.buildings);
				buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);

				// The fever state is set at once in both branches. Only the event that announces
				// it goes through the skill context.
				var minning = currentSession.minings.GetFromBuildingModel(target);
				minning.SetFever(TimeProvider.time.Add(skill.skillParam.time));
				var targetBuildings = new List<BuildingModel>();
				targetBuildings.Add(target);

				var context = new SkillInvokeContext(
					buildingModel,
					targetBuildings,
					() =>
					{
						// For a manageable user the event waits until the skill invoke callback
						// runs.
						target.Emit(BuildingModel.EventType.MINING_FEVER);
					},
					null);


				if (IsManageable(user))
				{
					user.Emit(UserModel.EventType.SKILL_INVOKE, context);
				}
				else
				{
					target.Emit(BuildingModel.EventType.MINING_FEVER);
				}
			}

			return true;
		}
	}

	static class FeverMiningActiveSkillActionExtensions
	{
		public static FeverMiningActiveSkillAction FeverMining(this IHasUserExecutor user, BuildingModel building, BuildingModel target)
		{
			return user.Execute(new FeverMiningActiveSkillAction(building, target));
		}
		
	}
}
