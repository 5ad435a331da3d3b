using System;
using System.Collections.Generic;
using MiniJSON;

namespace President.Models.Defs
{
	/// <summary>
	/// Editor で入力する Skill 定義
	/// Defの中に入れ子になっている
	/// </summary>
	[SuperClass (typeof(SkillType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class BuildingActiveSkill
	{
		/// <summary>
		/// The descriptive data is kept in the linked ActiveSkillDef, which GetDescription also
		/// reads.
		/// </summary>
		[SerializableField ("skillId", "スキル種類")]
		protected Def<ActiveSkillDef>.Ref m_DescDef;

		protected static Logger logger = new Logger ("president.models.activeskill");

		public ActiveSkillDef descDef { get { return m_DescDef.Value; } }

		[SerializableField ("coolTime", "再使用可能までの時間")]
		protected ScalableTimeSpan m_coolTime;

		public ScalableTimeSpan coolTime {
			get { return m_coolTime; }
		}

		/// <summary>
		/// NPCに使わせるかどうか。
		/// </summary>
		public virtual bool availableForNpc { get { return true; } }

		/// <summary>
		/// スキル発動可能な対象か?(たとえば、干渉スキルなら、ターゲット選択可能な対象か？)
		/// </summary>
		/// <returns><c>true</c>, if effect was hased, <c>false</c> otherwise.</returns>
		public virtual bool HasEffect (UserModel user, BuildingModel building)
		{
			return true;
		}

		public virtual SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		/// <summary>
		/// 範囲指定時のArea制限
		/// </summary>
		/// <returns><c>true</c>, if set area was ised, <c>false</c> otherwise.</returns>
		/// <param name="area">Area.</param>
		public virtual bool IsSetArea (RectArea area)
		{
			return Session.current.buildings.buildableArea.IsSuperSetOf (area);
		}

		public virtual bool isEffectCoinFromTargetBuildings { get { return false; } }

		public virtual void Invoke (UserModel user, BuildingModel building)
		{
		}

		public virtual void InvokeArea (UserModel self, BuildingModel building, RectArea area)
		{
		}

		public virtual bool IsInvocable (UserModel invoker, BuildingModel building)
		{
			return true;
		}

		/// <summary>
		/// All fields are optional and default to zero.
		/// </summary>
		public class SkillParam
		{
			[SerializableField ("value", "渡す引数")]
			[Optional]
			protected XorFloat m_value = (XorFloat)0f;

			[SerializableField ("shape")]
			[Optional]
			protected XorInt m_shape = (XorInt)0;

			[SerializableField ("count")]
			[Optional]
			protected XorInt m_count = (XorInt)0;

			[SerializableField ("limit", "上限")]
			[Optional]
			protected XorInt m_limit = (XorInt)0;

			public SkillParam ()
			{
			}

			public float value { get { return (float)m_value; } }

			/// <summary>
			/// A single int gives a square: shape 3 gives (3, 3).
			/// </summary>
			public UnityEngine.Vector2 shape { get { return new UnityEngine.Vector2 ((int)m_shape, (int)m_shape); } }

			public int count { get { return (int)m_count; } }

			public int limit { get { return (int)m_limit; } }
		}

		public virtual bool IsActive ()
		{
			return true;
		}

		/// <summary>
		/// One effect the staff cut-in plays when the skill is used.
		/// </summary>
		public class Effect
		{
			public enum Type
			{
				NONE,
				COIN,
			}

			[SerializableField ("type")]
			protected Type m_type;

			public Type type { get { return m_type; } }
		}

		[SerializableField ("effects", "発動演出")]
		[Optional]
		protected List<Effect> m_effects = new List<Effect> ();

		public List<Effect> effects { get { return m_effects; } }

		/// <summary>
		/// Coin effects that the cut-in does not play out one by one.
		/// </summary>
		[SerializableField ("effectCountCorrection")]
		[Optional]
		protected XorInt m_effectCountCorrection;

		public int effectCountCorrection { get { return (int)m_effectCountCorrection; } }

		/// <summary>
		/// Target buildings the cut-in shows beyond the first.
		/// </summary>
		[SerializableField ("countCorrection")]
		[Optional]
		protected XorInt m_countCorrection;

		public int countCorrection { get { return (int)m_countCorrection; } }

		public virtual string GetDescription ()
		{
			return descDef.description;
		}
	}
}
