/*
 * Defines the multiplayer active skill that picks opposing buildings inside the using building's
 * effect area. Candidates must match the building's allowed types, and the number taken is capped
 * by the building's maximum count. The chosen buildings are passed to the user's
 * GetSnatchBuildings. Each refusal path shows a staff message and calls PrepareActiveSkill on the
 * building before returning.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills
{
	[SubClass(SkillType.SNATCH_BUILDINGS)]
	public class SnatchBuildingActiveSkill : President.Models.Defs.BuildingActiveSkill
	{
		public SnatchBuildingActiveSkill ()
		{
		}

		public override string GetDescription ()
		{
			return string.Format (this.descDef.description);
		}

		public override void Invoke (UserModel user, BuildingModel building)
		{
			// With a valid team, buildings of any other team qualify; without one, any building
			// not owned by the user qualifies. The query is lazy and only runs at the ToList
			// below.
			var buildings =
				user.HasValidTeam () 
				? user.buildings.Where (x => !x.user.IsSameTeam (user.GetTeam()))
				: user.buildings.Where (x => !x.IsOwned(user));
		
			var targetTypes = building.GasSnatchSkillBuildingTypes ();
			// An empty type list and a zero maximum both show the second refusal message. A
			// building that passes these checks but finds no candidates gets the first message
			// instead.
			if(!targetTypes.Any()) {
				var message = this.descDef.staff.notInvokableMessages [1];
				GameUI.Instance.ShowAlertDialog (message, () => {});

				building.PrepareActiveSkill();
				return;
			}
			var maxCount = building.GasSnatchSkillMaxValue ();
			if(maxCount == 0) {
				var message = this.descDef.staff.notInvokableMessages [1];
				GameUI.Instance.ShowAlertDialog (message, () => {});
				
				building.PrepareActiveSkill();
				return;
			}
			var targetBuildings =
				buildings
					.Where (x => 
						!x.IsHead() && x.def.isMoveable
						&& !x.IsTargeting () && !x.isPromoting 
						&& targetTypes.Contains (x.def.type)
						&& x.GetArea().IsCollided(building.GetEffectArea())
				)
				.ToList();

			if(!targetBuildings.Any()) {
				var message = this.descDef.staff.notInvokableMessages [0];
				GameUI.Instance.ShowAlertDialog (message, () => {});
				
				building.PrepareActiveSkill();
				return;
			}
			
			var targets = new List<BuildingModel> ();
			// Each pick is removed from the candidates so it cannot be chosen twice, and the loop
			// stops early when they run out. A maximum of 3 with 2 candidates yields 2 targets.
			for (var i = 0; i < maxCount; i++) {
				var target 
					= 
						targetBuildings
						.Choose();
				targets.Add(target);
				targetBuildings.Remove (target);
				
				if (!targetBuildings.Any ())
					break;
			}

			user.GetSnatchBuildings(building, targets);
		}

		public override bool IsInvocable (UserModel invoker, BuildingModel building)
		{
			return Session.current.isMulti;
		}

		public override bool IsActive ()
		{
			return Session.current.isMulti;
		}
	}
}
