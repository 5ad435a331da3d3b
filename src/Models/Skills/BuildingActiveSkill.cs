/*
 * Abstract building-skill bases that differ only in the shape of their parameters. Each declares a
 * protected m_skillParam under the key "skillParam" with its own SkillParam subclass and a
 * read-only accessor, and concrete skills fill that field in their own Deserialize methods.
 * TimeSkillParam adds an optional duration, BuildingSkillParam an optional building id, and
 * HappeningSkillParam a list of happening types plus an optional area attack value.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Skills
{
	public abstract class DefalutBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingActiveSkill.SkillParam m_skillParam;

		public BuildingActiveSkill.SkillParam skillParam{ get{ return m_skillParam; } }
	}

	public abstract class TimeBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected TimeSkillParam m_skillParam;

		public TimeSkillParam skillParam { get { return m_skillParam; } }

		public class TimeSkillParam : BuildingActiveSkill.SkillParam
		{
			[SerializableField("time", "効果時間")]
			[Optional]
			protected TimeSpan m_time;

			public TimeSpan time{ get{ return m_time; } }
		}
	}

	public abstract class TargetBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingSkillParam m_skillParam;

		public BuildingSkillParam skillParam { get { return m_skillParam; } }

		public class BuildingSkillParam : BuildingActiveSkill.SkillParam
		{
			[Optional]
			[SerializableField("buildingId", "建物ID")]
			protected XorInt m_buildingId;

			/// <summary>
			/// The stored XorInt is handed out as a plain int through its conversion to int.
			/// </summary>
			public int buildingId{ get{ return m_buildingId; } }
		}
	}

	public abstract class HappeningBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected HappeningSkillParam m_skillParam;

		public HappeningSkillParam skillParam { get { return m_skillParam; } }

		public class HappeningSkillParam : BuildingActiveSkill.SkillParam
		{
			[SerializableField("happeningTypes", "ハプニングタイプ")]
			protected List<HappeningType> m_happeningTypes;

			[SerializableField("areaAttackValue", "範囲内全体へのダメージ量")]
			[Optional]
			protected XorInt m_areaAttackValue;

			public List<HappeningType> happeningTypes{ get{ return m_happeningTypes; } }
			/// <summary>
			/// Like buildingId, this XorInt field is exposed as an int, and it carries the Optional
			/// attribute.
			/// </summary>
			public int areaAttackValue{ get{ return m_areaAttackValue; } }
		}
	}
}
