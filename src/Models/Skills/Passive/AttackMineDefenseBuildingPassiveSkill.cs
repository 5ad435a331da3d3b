namespace President.Models.Skills.Passive
{
	/// <summary>
	/// Defence building that works as a mine against attackers; it shows its effect when a mine
	/// goes off.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.ATTACK_MINE_DEFENSE_BUILDING)]
	public class AttackMineDefenseBuildingPassiveSkill : AttackDefensePassiveSkill
	{
		public class AttackMineDefenseBuildingPassiveSkillParam : President.Models.Defs.BuildingPassiveSkill.SkillParam
		{
			[SerializableField("effectFileName", "爆発時のエフェクト")]
			[Optional]
			protected string m_effectFileName;

			public string effectFileName
			{
				get { return m_effectFileName; }
			}
		}

		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AttackMineDefenseBuildingPassiveSkillParam m_skillParam;

		public AttackMineDefenseBuildingPassiveSkill()
		{
		}

		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}
	}
}
