/*
 * Grants coins for the number of buildings of one id inside the skill building's effect area. The
 * constructor counts the matching buildings of the current user, multiplies the count by the
 * skill's rate and caps it by the limit, then stores the coins. PrepareImpl adds them to the user,
 * and ExecuteImpl starts the cooldown and emits a SKILL_INVOKE context listing the matching
 * buildings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Skills;
using UnityEngine;

namespace President.Models
{
	[PresidentAction(ActionType.BuildingSkill_getCoinNumberOfCommercial)]
	[MultiPlayAction(true)]
	public class GetCoinNumberOfCommercialAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected int m_coin;

		/// <summary>
		/// Not serialized. See the note in the constructor.
		/// </summary>
		IEnumerable<BuildingModel> buildings;

		public GetCoinNumberOfCommercialAction() {}

		public GetCoinNumberOfCommercialAction(BuildingModel building) : base(building)
		{
			var area = building.GetEffectArea();
			var skill = building.def.activeSkill as GetCoinNumberOfCommercialSkill;
			var id = skill.skillParam.buildingId;
			// The query is lazy: Count here and ToList in Execute each re-evaluate it. It is not
			// serialized; when absent, Execute rebuilds it from the building.
			buildings = Session.current.buildings.userBuildings[currentSession.user]
				.Where(x => x.GetArea().IsCollided(area))
				.Where(x => x.buildingId == id);

			var rate = skill.skillParam.value;
			var limit = skill.skillParam.limit;
			// The product is truncated to int. For example, 7 buildings at rate 1.5 give 10 coins.
			var numberOfCoin = (int)(buildings.Count() * rate);

			// A limit of 0 or less means no cap. With limit 8, the 10 coins above become 8.
			if (limit > 0 && numberOfCoin > limit)
			{
				numberOfCoin = limit;
			}

			m_coin = numberOfCoin;
		}

		public override bool PrepareImpl(UserModel user)
		{
			user.coin += m_coin;

			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var buildingModel = GetValue(user.buildings);
			buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);

			// When rebuilt here, the query uses the executing user's buildings instead of the
			// current session user's.
			if (buildings == null)
			{
				var area = buildingModel.GetEffectArea();
				var id = (buildingModel.def.activeSkill as GetCoinNumberOfCommercialSkill).skillParam.buildingId;
				buildings = Session.current.buildings.userBuildings[user].Where(x => x.GetArea().IsCollided(area) && x.buildingId == id);
			}
			// Both callbacks are null here, and the coins were already added in PrepareImpl.
			user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(buildingModel, buildings.ToList(), null, null));

			return true;
		}
	}

	static class GetCoinNumberOfCommercialActionExtensions
	{
		public static GetCoinNumberOfCommercialAction GetCoinNumberOfCommercial(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinNumberOfCommercialAction(building));
		}
	}
}
