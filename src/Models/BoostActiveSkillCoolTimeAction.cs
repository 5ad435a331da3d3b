/*
 * Shortens the remaining active-skill cooldown of the acting user's buildings that lie inside the
 * skill building's effect area. PrepareImpl picks the targets and stores them as references in a
 * serialized list. ExecuteImpl resolves those references, restarts the source building's own
 * cooldown and boosts each resolved target. For a manageable user the boost is deferred to a
 * SKILL_INVOKE callback with an action lock and unlock around it; otherwise it is applied at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using President.Models;
using President.Models.Skills;
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// 範囲内の建物の発動スキルのクールダウン時間を短くする
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_boostActiveSkillCoolTime)]
	[MultiPlayAction(true)]
	public class BoostActiveSkillCoolTimeAction : SingleTargetAction<BuildingModel>
	{
		/// <summary>
		/// Written by PrepareImpl and read by ExecuteImpl; holds references rather than models, so
		/// ExecuteImpl resolves them against the executing user's buildings.
		/// </summary>
		[SerializableField("boostSkillBuildings", "スキルブーストされる建物ハッシュ")]
		protected List<CollectionManager<BuildingModel>.Ref> m_boostSkillBuildings = new List<CollectionManager<BuildingModel>.Ref>();

		public BoostActiveSkillCoolTimeAction()
			: base()
		{
		}


		public BoostActiveSkillCoolTimeAction(BuildingModel building)
			: base(building)
		{
		}

		public override bool PrepareImpl(UserModel user)
		{
			BuildingModel model = GetValue(user.buildings);

			IEnumerable<BuildingModel> availableBuildings = Enumerable.Empty<BuildingModel>();

			// Team play draws from all team buildings and so checks HasActiveSkill here; the solo
			// path draws from activeSkillBuildings and omits that check. Both paths drop buildings
			// whose own skill is this booster, and those that can invoke their skill right now.
			if(Session.current.isTeamMulti) {
				availableBuildings = user.buildings.teamBuildings[user].Where(x =>
					x.HasActiveSkill() &&
					!(x.def.activeSkill is BoostActiveSkillCoolTime)
				).Where(x =>
					!x.CanInvokeActiveSkill(null)
				).Where(x =>
					model.GetEffectArea().IsCollided(x.GetArea())
				).ToList();
			} else {
				availableBuildings = user.buildings.activeSkillBuildings[user].Where(x =>
					!(x.def.activeSkill is BoostActiveSkillCoolTime)
				).Where(x =>
					!x.CanInvokeActiveSkill(null)
				).Where(x =>
					model.GetEffectArea().IsCollided(x.GetArea())
				).ToList();
			}

			// If nothing qualifies, the list keeps its previous content (empty for a new action)
			// and preparation still succeeds.
			if(availableBuildings.Any()) {
				m_boostSkillBuildings = availableBuildings.Select(x => new CollectionManager<BuildingModel>.Ref(x)).ToList();
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);

			List<BuildingModel> targetBuildings = new List<BuildingModel>();

			// A reference whose building no longer exists resolves to null and is skipped.
			foreach(var hash in m_boostSkillBuildings) {
				var n = hash.GetValue(user.buildings);
				if(n != null) {
					targetBuildings.Add(n);
				}
			}

			if(IsManageable(user)) {
				user.Emit(UserModel.EventType.SKILL_INVOKE,
					new SkillInvokeContext(
						building,
						targetBuildings,
						() => {
							foreach(var b in targetBuildings) {
								b.BoostActiveSkill();
							}
							// Releases the lock taken by the second callback below.
							Session.current.ActionUnlock();
						},
						() => {
							Session.current.ActionLock();
						}
					)
				);
			} else {
				foreach(var b in targetBuildings) {
					b.BoostActiveSkill();
				}
			}

			// Marks the session's current user dirty, which is not necessarily the user argument.
			Session.current.user.SetDirty();

			return true;
		}
	}

	static class BoostActiveSkillCoolTimeActionExtensions
	{
		public static BoostActiveSkillCoolTimeAction GetBoostActiveSkillCoolTimeActiveSkill(this IHasUserExecutor user, BuildingModel building)
		{
			var action = new BoostActiveSkillCoolTimeAction(building);
			user.Execute(action);
			return action;
		}
	}
}
