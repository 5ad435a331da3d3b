/*
 * Restarts the skill building's cooldown and registers a time-limited ChangeBuyoutRateAbilityModel
 * over a rectangle, lasting for the skill's configured time.
 */
using System;
using UnityEngine;

using President.Grid;
using President.Models.Skills;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.BuildingSkill_increaseBuyoutCoin, "範囲内の買収金額を２倍にする")]
	public class ChangeBuyoutCoinAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("area")]
		protected RectArea m_area;

		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public ChangeBuyoutCoinAction()
		{
		}

		public ChangeBuyoutCoinAction(BuildingModel building, RectArea area)
			: base(building)
		{
			m_area = area;
			// Generated once at construction and serialized, so every execution of this action
			// registers the ability under the same hash.
			m_abilityHash = HashGenerator.defaultGenerator.Generate();
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel model = GetValue(user.buildings);
			//一括買収倍率変更スキル
			var skill = model.def.activeSkill as ChangeBuyoutcoinRangeSkill;

			model.SetActiveSkillCoolTimeStart(TimeProvider.time);

			// The ability runs from now until now plus skillParam.time; the skill must be a
			// ChangeBuyoutcoinRangeSkill or the as-cast leaves it null.
			var ability = new ChangeBuyoutRateAbilityModel(
				TimeProvider.time,
				TimeProvider.time.Add(skill.skillParam.time),
				m_area,
				m_abilityHash,
				user
			);

			Session.current.abilities.Add(ability);

			return true;
		}
	}

	static class ChangeBuyoutCoinActionExtensions
	{
		public static ChangeBuyoutCoinAction SetChangeBuyoutArea(this IHasUserExecutor user, BuildingModel building, RectArea area)
		{
			return user.Execute(new ChangeBuyoutCoinAction(building, area));
		}
	}
}
