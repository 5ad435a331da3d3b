/*
 * Grants coins from every available building of the skill's listed defs. PrepareImpl adds up each
 * matching building's coin rate scaled by the skill, collects those buildings as targets and
 * divides the total by the area's time scale. It fails when the result is not positive.
 * ExecuteImpl starts the cooldown and emits a SKILL_INVOKE context whose callback pays the coins
 * through GetFee and which reports the skill time and coin reward.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Grid;
using President.Models.Skills;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.BuildingSkill_getCoinAllRangeCommercial, "街全体の指定建物から一定時間コインを大量にゲットする")]
	public class GetCoinAreaBuildingIdsAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("coin")]
		protected XorInt m_coin;
		/// <summary>
		/// Filled in PrepareImpl and not serialized. ExecuteImpl relies on PrepareImpl having run
		/// on this instance to have targets.
		/// </summary>
		protected List<BuildingModel> m_targetBuildings = new List<BuildingModel>();

		public GetCoinAreaBuildingIdsAction() {}

		public GetCoinAreaBuildingIdsAction(BuildingModel building) : base(building)
		{
		}

		/// <summary>
		/// Wraps the coin total as a price with zero in the other two fields, for GetFee.
		/// </summary>
		public PriceModel coin => new PriceModel(m_coin, 0, 0);

		public override bool PrepareImpl(UserModel user)
		{

			var buildingModel = GetValue(user.buildings);
			var skill = buildingModel.def.activeSkill as GetCoinAreaBuildingIdsSkill;

			var coinTotal = 0;

			foreach (var targetDef in skill.skillParam.buildingIds)
			{
				var buildings = user.buildings.Available().Where(x => x.def == targetDef);
				foreach (var target in buildings)
				{
					var param = target.buildingParam;
					// When VersionContext reports compatibility with 107 and the skill has
					// effectPassive, the building's own rate is used. Otherwise the base rate from
					// its params is used.
					var increaseCoin = VersionContext.IsCompatibleWith(107) && skill.skillParam.effectPassive
						? target.GetIncreaseCoin()
						: param.GetIncreaseCoin();
					// Each building adds increaseCoin / (increaseTime seconds × skill time
					// seconds) × value, truncated to int. For example, 120 / (60 × 10) × 1000 =
					// 200.
					coinTotal += (int)(increaseCoin / (param.increaseTime.TotalSeconds * skill.skillParam.time.TotalSeconds) * skill.skillParam.value);
					m_targetBuildings.Add(target);
				}
			}

			// The total is divided by the area's time scale. With no matching buildings it stays 0
			// and preparation fails.
			m_coin = coinTotal / currentSession.areaSetting.timeScale;

			return m_coin > 0;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var buildingModel = GetValue(user.buildings);
			var skill = buildingModel.def.activeSkill as GetCoinAreaBuildingIdsSkill;
			buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);

			var context = new SkillInvokeContext(
				buildingModel,
				m_targetBuildings,
				() =>
				{
					user.GetFee(coin);
				},
				null
				)
			{
				time = skill.skillParam.time,
				coinReward = new CoinReward()
				{
					value = coin.coin,
				}
			};
			
			user.Emit(UserModel.EventType.SKILL_INVOKE, context);

			return true;
		}
	}
	
	static class GetCoinAreaBuildingIdsActionExtensions
	{
		public static GetCoinAreaBuildingIdsAction GetCoinAreaBuildingsSkill(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinAreaBuildingIdsAction(building));
		}
	}
}
