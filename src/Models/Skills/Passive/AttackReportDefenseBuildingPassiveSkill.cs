/*
 * Defines a defence-building passive skill whose serialized parameter holds the defence types that
 * receive reports and an optional effect file name. The skill hands that parameter out through the
 * base skillParam property.
 */
using System.Collections.Generic;

namespace President.Models.Skills.Passive
{
	/// <summary>
	/// Defence building that attackers of the listed defence types report to; it shows its effect
	/// when a report comes in.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.ATTACK_REPORT_DEFENSE_BUILDING)]
	public class AttackReportDefenseBuildingPassiveSkill : AttackDefensePassiveSkill
	{
		public class AttackReportDefenseBuildingSkillParam : President.Models.Defs.BuildingPassiveSkill.SkillParam
		{
			[SerializableField("defenseTypes", "通報を受ける防衛タイプ")]
			[Optional]
			protected List<string> m_defenseTypes = new List<string>();

			[SerializableField("effectFileName", "通報時のエフェクト")]
			[Optional]
			protected string m_effectFileName;

			/// <summary>
			/// Returns the stored list itself, not a copy, so a caller that changes it changes the
			/// parameter.
			/// </summary>
			public List<string> defenseTypes
			{
				get { return m_defenseTypes; }
			}

			public string effectFileName
			{
				get { return m_effectFileName; }
			}
		}

		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AttackReportDefenseBuildingSkillParam m_skillParam;

		public AttackReportDefenseBuildingPassiveSkill()
		{
		}

		/// <summary>
		/// Returns the typed parameter as its base type, so callers need a cast to
		/// AttackReportDefenseBuildingSkillParam to reach defenseTypes or effectFileName.
		/// </summary>
		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}
	}
}
