/*
 * Force-cancels the latest buyout on each listed building through a skill. The constructor looks
 * up each building's latest buyout and records its hash, plus the branch version outside team
 * play. ExecuteImpl looks the latest buyout up again from the hash list, removes it from the
 * session, reports the cancellation with its buyer to the building collection, restarts the skill
 * building's cooldown and emits SKILL_INVOKE with the affected buildings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Skills;
using President.Grid;


namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.BuildingSkill_forceCancelBuyout)]
	public class CancelBuyoutSkillAction : SingleTargetAction<BuildingModel>
	{

		[SerializableField("hashList")]
		protected List<string> m_hashList = new List<string>();

		[SerializableField("buyoutHashList")]
		protected List<string> m_buyoutHashList = new List<string>();

		[SerializableField("versionList")]
		protected List<int> m_versionList = new List<int>();

		[SerializableField("secondaryVersionList")]
		protected List<int> m_secondaryVersionList = new List<int>();

		public CancelBuyoutSkillAction()
			: base()
		{
		}

		public CancelBuyoutSkillAction(BuildingModel building, List<string> hashList, List<int> secondaryVersionList)
			: base(building)
		{
			m_hashList = hashList;
			m_secondaryVersionList = secondaryVersionList;

			// Every hash must name a building that has a buyout; bbm is used without a null check.
			foreach(string s in m_hashList) {
				BuildingModel target = Session.current.user.buildings.GetByHash(s);
				BuyoutBuildingModel bbm = Session.current.buyouts.GetLatestBuyoutModel(target);
				m_buyoutHashList.Add(bbm.hash);

				// Versions are recorded only outside team play, so in team play m_versionList
				// stays empty while m_buyoutHashList gets one entry per hash.
				if(!Session.current.isTeamMulti) {
					m_versionList.Add(bbm.GetBranch(Session.current.user.buildings).version);
				}
			}

			var skill = building.def.activeSkill as ForceCancelBuyOut;
		}

		public override bool PrepareImpl(UserModel user)
		{
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			List<BuildingModel> targetBuildings = new List<BuildingModel>();

			foreach(string s in m_hashList) {
				// Targets and their latest buyouts are looked up through the session's current
				// user, while the buyer is resolved through the user argument's buildings.
				BuildingModel target = Session.current.user.buildings.GetByHash(s);
				BuyoutBuildingModel bbm = Session.current.buyouts.GetLatestBuyoutModel(target);
				// The buyout is removed from the session before the building collection is told of
				// the cancellation.
				currentSession.buyouts.Remove(bbm);

				Users.Ref buyer = bbm.GetUser(user.buildings);
				BuildingModel model = bbm.targetHash.GetValue(Session.current.user.buildings);
				user.buildings.BuyoutForceCanceled(model, buyer);

				targetBuildings.Add(model);
			}
			currentSession.SetDirty();

			BuildingModel building = GetValue(user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);

			// The completion callback is empty and there is no second callback, so nothing is
			// locked.
			var context = new SkillInvokeContext(
				building,
				targetBuildings,
				() => {
				},
				null
			);

			user.Emit(UserModel.EventType.SKILL_INVOKE, context);

			return true;
		}
	}

	static class CancelBuyoutSkillActionExtensions
	{
		public static CancelBuyoutSkillAction forceCancelBuyoutBySkill(this IHasUserExecutor user, BuildingModel building, List<string> hashList, List<int> secondaryVersionList)
		{
			return user.Execute(new CancelBuyoutSkillAction(building, hashList, secondaryVersionList));
		}
	}
}
