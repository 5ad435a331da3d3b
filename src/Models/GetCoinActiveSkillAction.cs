/*
 * Grants a fixed coin amount as a building skill. The constructor reads the amount from the
 * skill's value, PrepareImpl adds it to the user's coins, and ExecuteImpl starts the cooldown and
 * emits a SKILL_INVOKE context with no targets, an empty callback and the amount as its coin
 * reward.
 */
using System;
using President.Grid;
using President.Models.Skills;

namespace President.Models
{
	[PresidentAction(ActionType.BuildingSkill_getCoinBaseBuildingRank)]
	[MultiPlayAction(true)]
	public class GetCoinActiveSkillAction : SingleTargetAction<BuildingModel>
	{
		/// <summary>
		/// Kept in an XorInt and serialized, so the amount fixed at construction is the one Prepare
		/// adds.
		/// </summary>
		[SerializableField("coin")]
		protected XorInt m_coin;

		public GetCoinActiveSkillAction() {}

		public GetCoinActiveSkillAction(BuildingModel building) : base(building)
		{
			var skill = building.def.activeSkill as GetCoinActiveSkill;
			// The cast to int truncates, so a value of 99.9 gives 99 coins.
			m_coin = (int)skill.skillParam.value;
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

			// The coins were already added in PrepareImpl. This context only carries the reward
			// value to whatever handles SKILL_INVOKE.
			var context = new SkillInvokeContext(
				buildingModel,
				null,
				() => { },
				null
				)
			{
				coinReward = new CoinReward
				{
					value = m_coin
				}
			};

			user.Emit(UserModel.EventType.SKILL_INVOKE, context);

			return true;
		}
	}
	
	static class GetCoinActiveSkillActionExtensions
	{
		public static GetCoinActiveSkillAction GetCoinActiveSkill(this IHasUserExecutor user, BuildingModel building)
		{
			return user.Execute(new GetCoinActiveSkillAction(building));
		}
	}
}
