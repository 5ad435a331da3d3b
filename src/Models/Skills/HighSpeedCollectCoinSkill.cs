/*
 * Skill invoked through the user model's HighSpeedCollectCoin. It does not use the shared bases
 * but defines its own BuildingSkillParam, which holds a building definition reference and a
 * duration. It is usable only when one of the invoker's buildings of that definition overlaps the
 * invoking building's effect area.
 */
using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.HIGH_SPEED_COLLECT_COIN)]
	[StaticSerializable]
	public class HighSpeedCollectCoinSkill : Models.Defs.BuildingActiveSkill, IStaticSerializable
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingSkillParam m_skillParam;

		static DicKey __m_skillParam = new DicKey("skillParam");
		static DicKey __m_DescDef = new DicKey("skillId");
		static DicKey __m_coolTime = new DicKey("coolTime");

		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot parent)
		{
			// tempRootをつくる
			IDeserializationRoot tempRoot;

			// Get 値をパースする
			tempRoot = parent.Push(__m_skillParam);
			// Reads the nested HighSpeedCollectCoinSkill.BuildingSkillParam, not the one in
			// TargetBuildingActiveSkill, so "buildingId" becomes a definition reference here
			// instead of an XorInt.
			m_skillParam = (HighSpeedCollectCoinSkill.BuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(HighSpeedCollectCoinSkill.BuildingSkillParam), tempRoot);
			parent.Pop();
			tempRoot = parent.Push(__m_DescDef);
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}

		public BuildingSkillParam skillParam { get { return m_skillParam; } }

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.HighSpeedCollectCoin(building);
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// Keeps the invoker's buildings whose def equals the configured one and whose area
			// collides with the effect area. For example, owning two such buildings with one of
			// them overlapping gives true, and with neither overlapping gives false.
			return invoker.buildings.userBuildings[invoker]
				.Where(x => x.def == skillParam.buildingDef)
				.Where(x => x.GetArea().IsCollided(building.GetEffectArea()))
				.Any();
		}

		public class BuildingSkillParam : Models.Defs.BuildingActiveSkill.SkillParam
		{
			[SerializableField("buildingId", "建物ID")]
			protected Def<BuildingDef>.Ref m_building;

			[SerializableField("time", "効果時間")]
			protected TimeSpan m_time;

			public BuildingDef buildingDef { get { return m_building.Value; } }
			public TimeSpan time { get { return m_time; } }
		}
	}
}
