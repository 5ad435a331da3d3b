/*
 * Models a building of the OBJECT type whose fields are filled by a hand-written Deserialize, one
 * dictionary key at a time. Optional keys are read only when TryPush finds them, while buildingId,
 * level, x, y and rotation are read with Push every time. Its completion state is fixed: it always
 * reports completed, and its build, completion and collection times are all NotStarted. Hit points
 * start at 999 and only go down through DamageToObstacle. BelongsToUser copies its placement into
 * a new, separate BuildingModel for another owner.
 */
using System;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[SubClass(BuildingType.OBJECT)]
	[StaticSerializable]
	public class BlankBuildingModel : BuildingModel, IStaticSerializable
	{
		/// <summary>
		/// Optional, so an id missing from the data leaves the default XorInt, and the id getter
		/// then returns that default.
		/// </summary>
		[SerializableField("id"), Optional]
		protected XorInt m_id;
		/// <summary>
		/// hp and maxHp keep 999 when the data has no "hp" or "maxHp" key, because Deserialize only
		/// overwrites them inside TryPush.
		/// </summary>
		[TemporaryOptional, SerializableField("hp")]
		protected XorInt   m_hp    = 999; // 現在の体力
		[TemporaryOptional, SerializableField("maxHp")]
		protected XorInt m_maxHp = 999; // 最大体力

		/// <summary>
		/// Has no SerializableField attribute; it is filled from "userId" in Deserialize, or lazily
		/// by the user getter.
		/// </summary>
		private Users.Ref m_user;

        public BlankBuildingModel()
        {
        }

		/// <summary>
		/// One cached key per field read in Deserialize; each string must match the serialized
		/// field name exactly, or that value is silently skipped.
		/// </summary>
		private static DicKey s_keyId                  = new DicKey("id");
		private static DicKey s_keyHp                  = new DicKey("hp");
		private static DicKey s_keyMaxHp               = new DicKey("maxHp");
		private static DicKey s_keyDef                 = new DicKey("buildingId");
		private static DicKey s_keyLevel               = new DicKey("level");
		private static DicKey s_keyUser                = new DicKey("userId");
		private static DicKey s_keyX                   = new DicKey("x");
		private static DicKey s_keyY                   = new DicKey("y");
		private static DicKey s_keyRotation            = new DicKey("rotation");
		private static DicKey s_keyProductItem         = new DicKey("productItem");
		private static DicKey s_keyBuildStartedAt      = new DicKey("buildStartedAt");
		private static DicKey s_keyCompletedAt         = new DicKey("completedAt");
		private static DicKey s_keyCollectedAt         = new DicKey("collectedAt");
		private static DicKey s_keyActiveSkillInvokeAt = new DicKey("activeSkillInvokeAt");
		private static DicKey s_keyAbilities           = new DicKey("abilities");
		private static DicKey s_keyHash                = new DicKey("hash");
		private static DicKey s_keyVersion             = new DicKey("version");

		/// <summary>
		/// Each value is read by moving into the child node, reading it and calling Pop. Every
		/// successful Push or TryPush needs its Pop, or later keys would be looked up inside the
		/// wrong node.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot node;
			if (dic.TryPush(s_keyId)) {
				m_id = new XorInt(dic.intValue, ctx);
				dic.Pop();
			}
			if (dic.TryPush(s_keyHp)) {
				m_hp = new XorInt(dic.intValue, ctx);
				dic.Pop();
			}
			if (dic.TryPush(s_keyMaxHp)) {
				m_maxHp = new XorInt(dic.intValue, ctx);
				dic.Pop();
			}
			// A null buildingId node gives a null def reference instead of an id, so m_def can be
			// null after loading.
			node  = dic.Push(s_keyDef);
			m_def = node.isNull ? null : new Def<BuildingDef>.Ref(new XorInt(node.intValue, ctx));
			dic.Pop();
			// level, x, y and rotation are read with Push rather than TryPush, so they are treated
			// as always present.
			node    = dic.Push(s_keyLevel);
			m_level = new XorInt(node.intValue, ctx);
			dic.Pop();
			if (dic.TryPush(s_keyUser)) {
				// The user reference is delegated to ObjSerializer, not read as a plain int; when
				// the key is absent, m_user stays null until the user getter fills it.
				m_user = (Users.Ref)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(Users.Ref), dic);
				dic.Pop();
			}
			node = dic.Push(s_keyX);
			m_x  = new XorInt(node.intValue, ctx);
			dic.Pop();
			node = dic.Push(s_keyY);
			m_y  = new XorInt(node.intValue, ctx);
			dic.Pop();
			node       = dic.Push(s_keyRotation);
			m_rotation = node.boolValue;
			dic.Pop();
			if (dic.TryPush(s_keyProductItem)) {
				m_productItem = (ProductItemModel)ObjSerializer.DeserializeImpl(ctx, typeof(ProductItemModel), dic);
				dic.Pop();
			}
			// These timestamps are loaded when present, but the completedAt, collectedAt and
			// buildStartedAt overrides below return NotStarted whatever is stored here.
			if (dic.TryPush(s_keyBuildStartedAt)) {
				m_buildStartedAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), dic);
				dic.Pop();
			}
			if (dic.TryPush(s_keyCompletedAt)) {
				m_completedAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), dic);
				dic.Pop();
			}
			if (dic.TryPush(s_keyCollectedAt)) {
				m_collectedAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), dic);
				dic.Pop();
			}
			if (dic.TryPush(s_keyActiveSkillInvokeAt)) {
				m_activeSkillInvokeAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), dic);
				dic.Pop();
			}
			if (dic.TryPush(s_keyAbilities)) {
				m_abilities = (BuildingAbilities)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(BuildingAbilities), dic);
				dic.Pop();
			}
			if (dic.TryPush(s_keyHash)) {
				// Accepts the hash either as a plain string node or through generic string
				// deserialization.
				m_hash = dic.isString ? dic.stringValue : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), dic);
				dic.Pop();
			}
			if (dic.TryPush(s_keyVersion)) {
				m_version = new XorInt(dic.intValue, ctx);
				dic.Pop();
			}
		}

		public int          id    { get { return m_id;    } }
		public int          hp    { get { return m_hp;    } }
		public int          maxHp { get { return m_maxHp; } }

		/// <summary>
		/// An OBJECT building never goes through construction, so it counts as done from the start,
		/// with no build, completion or collection time.
		/// </summary>
		public override bool completed     { get { return true; } }
		public override DateTime completedAt   { get { return DateTimeUtil.NotStarted; } }
		public override DateTime collectedAt   { get { return DateTimeUtil.NotStarted; } }
		public override DateTime buildStartedAt { get { return DateTimeUtil.NotStarted; } }

		public override Users.Ref user {
			get {
				// With no userId loaded, it creates and caches Users.Ref(0), so this getter never
				// returns null and later calls return the same instance.
				if (m_user == null) {
					m_user = new Users.Ref(0);
				}
				return m_user;
			}
		}

		// 盗まれて、所属が変わる
		public BuildingModel BelongsToUser(string hash, UserModel user) {
			// Returns a new BuildingModel with the same parameter, position and rotation but a new
			// hash and owner. It copies completed (true) and buildStartedAt (NotStarted) and
			// leaves this object unchanged.
			var b       = new BuildingModel(buildingParam, m_x, m_y, m_rotation, hash, user, 0);
			b.completed = completed;
			b.buildStartedAt = buildStartedAt;
			return b;
		}

		// 学習帳（だっけ）などで、ユーザが他のユーザのエリアに入った
		public void EnterUserArea() {
			// Sends COME_USER_AREA with no payload to whatever listens on this model.
			Emit(EventType.COME_USER_AREA, null);
		}

		// 他の建物から攻撃を受けて、ダメージを喰らう
		public void DamageToObstacle(int damage) {
			// There is no floor: hp 999 hit by 250 becomes 749, and it keeps falling below zero if
			// damage goes on.
			m_hp = m_hp - damage;
		}

	}
}
