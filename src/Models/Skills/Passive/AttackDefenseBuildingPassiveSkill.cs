/*
 * Defines the building passive skill whose parameters describe waves of units to spawn. These are
 * a list of entries, each naming a definition, a level and a count, plus a spawn interval, an
 * effect duration and a staff reference. Two counting helpers let a caller walk the entries as one
 * flattened sequence by a running spawn index. The skill reads its fields from a serialized
 * dictionary. AttackDefensePassiveSkill is the base whose skillParam is null; this subclass
 * returns its own parameter block instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Skills.Passive
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.ATTACK_DEFENSE_BUILDING)]
	public class AttackDefenseBuildingPassiveSkill : AttackDefensePassiveSkill, IStaticSerializable

	{
		public class AttackDefenseBuildingSkillParam : President.Models.Defs.BuildingPassiveSkill.SkillParam
		{
			/// <summary>
			/// These defaults give two entries of count 2 each, four spawns in total, with a
			/// five-second interval and a thirty-second effect time.
			/// </summary>
			[TemporaryOptional]
			[SerializableField("attackers", "出現するアタッカー(複数指定)")]
			protected List<AttackerParam> m_attackers = new List<AttackerParam> () {
				new AttackerParam(10101, 2),
				new AttackerParam(10102, 2),
			};
			[TemporaryOptional]
			[SerializableField("interval", "出現するアタッカーのインターバル")]
			protected TimeSpan m_interval = TimeSpan.FromSeconds (5f);

			[TemporaryOptional]
			[SerializableField("staff", "スペシャリスト演出")]
			protected Def<President.Models.Defs.StaffDef>.Ref m_staff;

			[SerializableField("effectTime", "効果時間")]
			[TemporaryOptional]
			protected TimeSpan m_effectTime = TimeSpan.FromSeconds (30f);

			public List<AttackerParam> attackers
			{
				get { return m_attackers; }
			}
			
			public TimeSpan interval
			{
				get { return m_interval; }
			}
			
			public TimeSpan effectTime
			{
				get { return m_effectTime; }
			}

			public President.Models.Defs.StaffDef staff
			{
				get { return m_staff.Value; }
			}

			public int GetTotalAttackerCount()
			{
				// Sums the counts of all entries; with the defaults this is 4.
				return m_attackers.Sum (x => x.count);
			}

			public AttackerParam GetNextAttacker(int count)
			{
				// Treats count as a zero-based index into the entries laid end to end. With the
				// defaults, indexes 0 and 1 return the first entry and 2 and 3 the second (3 - 2 =
				// 1 < 2). Index 4 or higher falls past the end and returns null.
				foreach (var param in m_attackers) {
					if (count < param.count) {
						return param;
					}
					count -= param.count;
				}
				return null;
			}
		}
		public class AttackerParam
		{
			[SerializableField("id", "出現するアタッカー")]
			protected Def<President.Models.Defs.AttackerDef>.Ref m_def;

			[SerializableField("level", "出現するアタッカーのレベル")]
			protected XorInt m_level;
			
			[SerializableField("count", "出現するアタッカー数")]
			protected XorInt m_count;

			public AttackerParam()
			{
			}

			public AttackerParam(int id, int count)
			{
				m_def = new Def<Defs.AttackerDef>.Ref (id);
				// Entries built in code always get level 1.
				m_level = 1;
				m_count = count;
			}

			public President.Models.Defs.AttackerDef def
			{
				get { return m_def.Value; }
			}

			public int level
			{
				get { return (int)m_level; }
			}

			public int count
			{
				get { return (int)m_count; }
			}
		}


		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AttackDefenseBuildingSkillParam m_skillParam;


		public AttackDefenseBuildingPassiveSkill()
		{
		}

		private static DicKey __m_skillParam = new DicKey("skillParam");

		private static DicKey __m_level = new DicKey("level");

		private static DicKey __m_DescDef = new DicKey("skillId");

		private static DicKey __m_condition = new DicKey("condition");

		private static DicKey __m_effectedBuildingType = new DicKey("effectedBuildingType");

		private static DicKey __m_description = new DicKey("description");

		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __root = null;
			// Required keys (skillParam, skillId, condition) are entered with Push. Optional keys
			// (level, effectedBuildingType, description) go through TryPush and are left unchanged
			// when absent. Every entered key is popped again.
			__root = dic.Push(__m_skillParam);
			m_skillParam = (AttackDefenseBuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AttackDefenseBuildingSkillParam), __root);
			dic.Pop();
			if (dic.TryPush(__m_level))
			{
				__root = dic;
				m_level = new XorInt(__root.intValue, ctx);
				dic.Pop();
			}
			__root = dic.Push(__m_DescDef);
			m_DescDef = !(__root).isNull ? new Def<President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(__root.intValue, ctx)) : null;
			dic.Pop();
			__root = dic.Push(__m_condition);
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), __root);
			dic.Pop();
			if (dic.TryPush(__m_effectedBuildingType))
			{
				__root = dic;
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), __root);
				dic.Pop();
			}
			if (dic.TryPush(__m_description))
			{
				__root = dic;
				m_description = (President.Models.TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), __root);
				dic.Pop();
			}
		}
		/// <summary>
		/// Overrides the base getter, which returns null, so callers get this skill's parameter
		/// block.
		/// </summary>
		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get
			{
				return m_skillParam;
			}
		}
	}

	public class AttackDefensePassiveSkill : President.Models.Defs.BuildingPassiveSkill

	{
		public AttackDefensePassiveSkill()
		{
		}

		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get
			{
				return null;
			}
		}
	}
}
