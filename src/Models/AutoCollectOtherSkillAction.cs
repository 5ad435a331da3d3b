/*
 * Building-skill action that gives a building an ability to auto-collect from buildings in range,
 * or renews that ability if the building already has one. The constructor fixes the ability hash,
 * reusing the existing ability's hash or generating a new one. ExecuteImpl starts the cool time,
 * adds or updates the ability inside a Modify scope, and emits a building event and then a user
 * skill event.
 */
using System;
using System.Linq;
using President.Models;
using President.Models.Skills;
using President.Grid;

namespace President.Models
{

	[MultiPlayAction(false)]
	[PresidentAction (ActionType.BuildingSkill_autoCollectOther, "範囲内の建物から自動回収するAbilityを自身に付与する")]
	public class AutoCollectOtherSkillAction : BuildingAction
	{
		[SerializableField("abilityHash")]
		protected string m_abilityHash;
		
		public AutoCollectOtherSkillAction ()
		{}
		
		public AutoCollectOtherSkillAction (BuildingModel building) : base(building)
		{
			// The hash is decided here and serialized, so execution never generates one and a
			// renewed ability keeps its hash.
			var ability = building.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().FirstOrDefault ();
			if (ability == null) {
				m_abilityHash = HashGenerator.defaultGenerator.Generate ();
			} else {
				m_abilityHash = ability.hash;
			}
		}
		
		public override bool ExecuteImpl (UserModel user)
		{
			var building = GetValue (user.buildings);
			if(building != null)
			{
				building.SetActiveSkillCoolTimeStart(TimeProvider.time);
				using (user.buildings.Modify (building, true)) {
					// The building's active skill must be an AutoCollectOtherActiveSkill;
					// otherwise s is null and reading skillParam throws.
					var s = building.def.activeSkill as AutoCollectOtherActiveSkill;

					var ability = building.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().FirstOrDefault ();
					if (ability == null) {
						// The ability runs from the action time for the skill's duration; a
						// 30-minute skill time ends it 30 minutes after the action time.
						var model = new AutoCollectOtherBuildingAbilityModel (time, time.Add(s.skillParam.time), m_abilityHash);
						building.abilities.Add (model);
					} else {
						ability.UpdateStatus (time, time.Add(s.skillParam.time));
					}

					building.Emit (BuildingModel.EventType.BUILDING_ABILITY, null);
				}

				user.Emit (UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext (building, null, null, null));
			}

			// This runs whether or not the building was found, and the action reports success
			// either way.
			currentSession.SetDirty();
			
			return true;
		}
	}
	
	internal static class AutoCollectOtherSkillActionExtensions
	{
		public static AutoCollectOtherSkillAction AutoCollectOtherSkill(
			this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute (new AutoCollectOtherSkillAction (building));
		}
	}
}
