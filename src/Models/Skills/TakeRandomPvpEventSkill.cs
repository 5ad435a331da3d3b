/*
 * Multiplayer-only active skill: IsInvocable and IsActive both return Session.current.isMulti.
 * Invoke passes the building straight to UserModel.PvPEvent. Its parameters hold an integer value
 * and an optional list of rate entries, each implementing IHasRate and naming a PvPSkillEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// PVPのランダムイベントアクティブスキル
	/// </summary>
	[SubClass(SkillType.TAKE_RANDOM_PVP_EVENT)]
	[StaticSerializable, Serializable]
	public class TakeRandomPvpEventSkill : BuildingActiveSkill
	{
		[Serializable]
		public class BuildingsSkillParam
		{
			[SerializableField("value", "コイン時の獲得量")]
			protected XorInt m_value;
			public int value{get{ return (int)m_value;}}

			/// <summary>
			/// Being Optional, rates may be missing from the data, and the getter exposes the list
			/// exactly as deserialized.
			/// </summary>
			[SerializableField("rates", "各確率")]
			[Optional]
			protected List<PvpEventParam> m_rates;
			public List<PvpEventParam> rates{get{ return m_rates; }}
		}
		
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
		public BuildingsSkillParam skillParam
		{
			get{ return m_skillParam; }
		}
        public override string GetDescription()
        {
            return string.Format(descDef.description);
        }

        /// <summary>
        /// The SuperClass attribute reads the string field type to pick a subclass. Each subclass
        /// is registered under the PvPSkillEvent it returns from eventType, while the base class
        /// itself reports LOSING.
        /// </summary>
        [Serializable]
		[SuperClass(typeof(PvPSkillEvent), "type", SuperClassAttribute.Type.STRING)]
		public class PvpEventParam : IHasRate
		{
			[SerializableField("rate", "確率")]
			protected XorFloat m_rate;
			/// <summary>
			/// rate satisfies IHasRate and is read from XorFloat as a float.
			/// </summary>
			public float rate{get{ return (float)m_rate; }}

			public virtual PvPSkillEvent eventType{ get{ return PvPSkillEvent.LOSING; } }
		}

		[SubClass(PvPSkillEvent.COIN)]
		[Serializable]
		public class CoinPvpEventParam : PvpEventParam
		{
			public override PvPSkillEvent eventType{ get{ return PvPSkillEvent.COIN; } }
		}
		[SubClass(PvPSkillEvent.CHANGE_OWNER)]
		[Serializable]
		public class ChangeOwnerPvpEventParam : PvpEventParam
		{
			public override PvPSkillEvent eventType{ get{ return PvPSkillEvent.CHANGE_OWNER; } }
		}
		[SubClass(PvPSkillEvent.BOMB)]
		[Serializable]
		public class BombPvpEventParam : PvpEventParam
		{
			public override PvPSkillEvent eventType{ get{ return PvPSkillEvent.BOMB; } }
		}

		/// <summary>
		/// Invoke has no guard of its own and always forwards to PvPEvent, so the multiplayer
		/// restriction lives only in IsInvocable and IsActive.
		/// </summary>
		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.PvPEvent(building);
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			return Session.current.isMulti;
		}
		
		public override bool IsActive()
		{
			return Session.current.isMulti;
		}
	}
}
