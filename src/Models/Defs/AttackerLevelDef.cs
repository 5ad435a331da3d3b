/*
 * Stats for one attacker at one level: hit points, attack interval and damage, ability, speed and
 * life span. Get looks a level up through LevelIndexer and falls back to the attacker's last level
 * when none matches. ILevelable exposes the def id as the value, the level as the target value,
 * and the attacker as the tag.
 */
using System;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class AttackerLevelDef : Def<AttackerLevelDef>, IStaticSerializable, ILevelable
	{
		[SerializableField("attackerId", "アタッカーID")]
		private Def<AttackerDef>.Ref m_attacker;

		[SerializableField("level")]
		protected XorInt m_level;

		[SerializableField("hp", "アタッカーの体力")]
		private int m_hp;

		[SerializableField("attackInterval", "１建物に攻撃する間隔")]
		protected TimeSpan m_attackInterval;

		[SerializableField("attackDamage", "１回の攻撃で与えるダメージ[%]")]
		protected int m_attackDamage;

		[SerializableField("ability", "アビリティ")]
		private AttackerAbility m_ability;

		[SerializableField("speed", "移動スピード")]
		protected int m_speed;

		[TemporaryOptional]
		[SerializableField("lifeSpan", "生存時間")]
		protected TimeSpan m_lifeSpan = TimeSpan.FromMinutes (1);

		public AttackerDef attacker { get { return m_attacker.Value; } }

		public int level { get { return (int)m_level; } }

		public int hp { get { return m_hp; } }

		public TimeSpan attackInterval { get { return m_attackInterval; } }

		public int attackDamage { get { return m_attackDamage; } }

		public AttackerAbility ability { get { return m_ability; } }

		public int speed { get { return m_speed; } }

		public TimeSpan lifeSpan { get { return m_lifeSpan; } }


		/// <summary>
		/// Damage per second, rounded to the nearest half by doubling, rounding away from zero and
		/// halving. For example, 10 damage every 3 s gives 3.33, which doubles to 6.67, rounds to 7
		/// and halves to 3.5.
		/// </summary>
		public float GetDPS ()
		{
			float dps = (float)attackDamage / (float)attackInterval.TotalSeconds;
			dps = (float)Math.Round (dps * 2.0f, MidpointRounding.AwayFromZero);//小数点表示にして1桁にそろえて
			return dps / 2.0f;//元に戻す
		}

		int ILevelable.GetValue ()
		{
			// Gives the def id, not the level; the level is returned by GetTargetValue.
			return id;
		}

		int ILevelable.GetTargetValue ()
		{
			return (int)m_level;
		}

		object ILevelable.tag {
			get {
				return m_attacker.Value;
			}
		}

		/// <summary>
		/// When no def exists for that level, GetLast supplies the attacker's final level def.
		/// </summary>
		public static AttackerLevelDef Get (AttackerDef attacker, int level)
		{
			AttackerLevelDef target = Indexer<LevelIndexer> ().Get<AttackerLevelDef> (level, attacker);
			if (target == null) {
				target = GetLast (attacker);
			}
			return target;
		}

		public static AttackerLevelDef GetDefault (AttackerDef attacker)
		{
			return Indexer<LevelIndexer> ().GetFirst<AttackerLevelDef> (attacker);
		}

		public static AttackerLevelDef GetLast (AttackerDef attacker)
		{
			return Indexer<LevelIndexer> ().GetLast<AttackerLevelDef> (attacker);
		}

	}
}
