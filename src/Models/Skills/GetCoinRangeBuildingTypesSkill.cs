/*
 * Active skill aimed at buildings of configured types; its parameters list BuildingTypeDef
 * references, a float value, a TimeSpan duration and a passive-effect flag. HasEffect looks for
 * another available building of one of those types inside the owning building's effect area.
 * Invoke hands the work to UserModel.GetCoinBuildingTypesSkill when such a building exists. With
 * no match, Invoke shows the first not-invokable message and calls PrepareActiveSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// ファーム、マイン、商業、高炉スキル
	/// </summary>
	[SubClass(SkillType.GET_COIN_RANGE_COMMERCIAL)]
	[StaticSerializable, Serializable]
	public class GetCoinRangeBuildingTypesSkill : BuildingActiveSkill
	{
		[Serializable]
		public class BuildingsSkillParam
		{
			[SerializableField("buildingTypes", "建物Types")]
			protected List<Def<BuildingTypeDef>.Ref> m_buildingTypes;
			/// <summary>
			/// Each access resolves every stored reference through Value into a new list.
			/// </summary>
			public List<BuildingTypeDef> buildingTypes
			{
				get{ return m_buildingTypes.Select(x => x.Value).ToList(); }
			}

			[SerializableField("value", "加速倍率")]
			protected XorFloat m_value;
			public float value
			{
				get{ return (float)m_value; }
			}

			[SerializableField("time", "効果時間")]
			protected TimeSpan m_time;
			public TimeSpan time
			{
				get{ return m_time; }
			}

			/// <summary>
			/// Being Optional, effectPassive may be absent from the data, in which case the field
			/// keeps the C# default of false.
			/// </summary>
			[SerializableField("effectPassive", "パッシブスキルの影響を受ける")]
			[Optional]
			protected bool m_effectPassive;
			public bool effectPassive
			{
				get{ return m_effectPassive; }
			}
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
		public BuildingsSkillParam skillParam
		{
			get{ return m_skillParam; }
		}

		public override string GetDescription()
		{
			// The duration is shown in whole seconds; the cast truncates, so a TimeSpan of 90.7
			// seconds prints as 90.
			return string.Format(descDef.description, (int)skillParam.time.TotalSeconds);
		}

        public override bool HasEffect(UserModel user, BuildingModel building)
		{
            var buildings = VersionContext.IsCompatibleWith(101) ?
                user.buildings.ToList() : 
                user.buildings.userBuildings[user].ToList();
            // The owning building is excluded, so a building of a listed type never counts itself.
            // A type matches by equality with the candidate def's type.
            var targets = buildings
				.Available()
				.Where(x => x != building)
				.Where(x => skillParam.buildingTypes.Any(y => y == x.def.type))
				.Where(x => building.GetEffectArea().IsCollided(x.GetArea()));
			return targets.Any();
		}

		public override void Invoke(UserModel user, BuildingModel building)
		{
			if (HasEffect(user, building) == false)
			{
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => {});
				building.PrepareActiveSkill();
				return;
			}
			user.GetCoinBuildingTypesSkill(building);
		}

		/// <summary>
		/// Always invocable, regardless of session mode.
		/// </summary>
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			return true;
		}

		public override bool isEffectCoinFromTargetBuildings
		{
			get{ return true; }
		}
	}
}
