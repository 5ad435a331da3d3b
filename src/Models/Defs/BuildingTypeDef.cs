/*
 * Holds the static definition of one building type: its display name and colours, a feeling type,
 * and a set of flags. The flags classify the type (road, water, bridge, head office, branch, park,
 * public and so on) and control what players may do with it. Deserialize fills every field from a
 * keyed dictionary using the static DicKey table. The read-only properties expose the flags, a few
 * of them combined or inverted (attachable, isSelectableForStaffs, usableSkillBoost).
 */
using UnityEngine;
using System;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class BuildingTypeDef : Def<BuildingTypeDef>, IStaticSerializable
	{
		[SerializableField("name", "説明")]
		protected TranslateModel m_name;
		/// <summary>
		/// Serialized under viewColor; the color property unwraps it to a Color for viewer mode.
		/// </summary>
		[SerializableField("viewColor", "視聴者モード用")]
		protected ColorModel m_color;
		[SerializableField("effectColor", "イメージ影響色")]
		protected ColorModel m_effectColor;
		/// <summary>
		/// Optional: when the key is missing, Deserialize leaves the enum at its default value.
		/// </summary>
		[Optional, SerializableField("type", "イメージタイプ")]
		protected FeelingType m_type;
		[SerializableField("isRoad", "道路かどうか")]
		protected bool m_isRoad;
		[SerializableField("isWater", "水路かどうか")]
		protected bool m_isWater;
		[SerializableField("isBridge", "橋かどうか")]
		protected bool m_isBridge;
		[SerializableField("isObject", "isObject?")]
		protected bool m_isObject;
		/// <summary>
		/// isHead and isBranch together decide attachable.
		/// </summary>
		[SerializableField("isHead", "本社かどうか")]
		protected bool m_isHead;
		[SerializableField("isBranch", "支社かどうか")]
		protected bool m_isBranch;
		[SerializableField("moveable", "移動可能かどうか")]
		protected bool m_isMoveable;
		/// <summary>
		/// Still read, but only when its key is present; otherwise it stays false.
		/// </summary>
		[Obsolete, SerializableField("sellable", "売却可能かどうか"), TemporaryOptional]
		protected bool m_sellable;
		[SerializableField("storable", "倉庫に収納可能かどうか")]
		protected bool m_storable;
		[SerializableField("continuable", "連続で建築可能かどうか")]
		protected bool m_continuable;
		[SerializableField("isPrevention", "防災施設かどうか")]
		protected bool m_isPrevention;
		[SerializableField("isPark", "公園かどうか")]
		protected bool m_isPark;
		[SerializableField("isPublic", "公共施設かどうか")]
		protected bool m_isPublic;
		/// <summary>
		/// Fields marked TemporaryOptional are read with TryPush and stay false when their key is
		/// absent.
		/// </summary>
		[SerializableField("isTeamShare", "共有建物か"), TemporaryOptional]
		protected bool m_isShared;
		[SerializableField("isFlag", "フラグ建物か"), TemporaryOptional]
		protected bool m_isFlag;
		/// <summary>
		/// Stored inverted: a missing key leaves this false, which makes usableSkillBoost true.
		/// </summary>
		[SerializableField("disableSkillBoost", "スキル時短可能な建物か"), TemporaryOptional]
		protected bool m_disableSkillBoost;

		/// <summary>
		/// Lookup keys for Deserialize; each string matches the SerializableField name, which
		/// differs from the member name for viewColor, moveable and isTeamShare.
		/// </summary>
		static DicKey __m_name = new DicKey("name");
		static DicKey __m_color = new DicKey("viewColor");
		static DicKey __m_effectColor = new DicKey("effectColor");
		static DicKey __m_type = new DicKey("type");
		static DicKey __m_isRoad = new DicKey("isRoad");
		static DicKey __m_isWater = new DicKey("isWater");
		static DicKey __m_isBridge = new DicKey("isBridge");
		static DicKey __m_isObject = new DicKey("isObject");
		static DicKey __m_isHead = new DicKey("isHead");
		static DicKey __m_isBranch = new DicKey("isBranch");
		static DicKey __m_isMoveable = new DicKey("moveable");
		static DicKey __m_sellable = new DicKey("sellable");
		static DicKey __m_storable = new DicKey("storable");
		static DicKey __m_continuable = new DicKey("continuable");
		static DicKey __m_isPrevention = new DicKey("isPrevention");
		static DicKey __m_isPark = new DicKey("isPark");
		static DicKey __m_isPublic = new DicKey("isPublic");
		static DicKey __m_isShared = new DicKey("isTeamShare");
		static DicKey __m_isFlag = new DicKey("isFlag");
		static DicKey __m_disableSkillBoost = new DicKey("disableSkillBoost");
		/// <summary>
		/// id and v are not declared in this class; they fill m_id and m_compatibleVersion, which
		/// come from the Def base.
		/// </summary>
		static DicKey __m_id = new DicKey("id");
		static DicKey __m_compatibleVersion = new DicKey("v");
		/// <summary>
		/// Each read pushes a key, converts the value and pops back, so the next key is looked up
		/// from the root again; the order of reads follows the field order but every key is
		/// addressed by name.
		/// </summary>
		void IStaticSerializable.Deserialize ( SerializationContext ctx, IDeserializationRoot dic ) {
			IDeserializationRoot __obj__;
			__obj__ = dic.Push ( __m_name );
			this.m_name = (TranslateModel)( ObjSerializer.DeserializeIObjSerializable ( ctx, typeof ( TranslateModel ), __obj__ ) );
			dic.Pop ();
			__obj__ = dic.Push ( __m_color );
			this.m_color = (ColorModel)( ObjSerializer.DeserializeIObjSerializable ( ctx, typeof ( ColorModel ), __obj__ ) );
			dic.Pop ();
			__obj__ = dic.Push ( __m_effectColor );
			this.m_effectColor = (ColorModel)( ObjSerializer.DeserializeIObjSerializable ( ctx, typeof ( ColorModel ), __obj__ ) );
			dic.Pop ();
			// TryPush returns false for an absent key, so the Pop sits inside the if; after a
			// successful TryPush, dic itself points at the value and is read directly.
			if ( dic.TryPush ( __m_type ) ) {
				__obj__ = dic;
				this.m_type = ( FeelingType )( ObjSerializer.DeserializeEnum ( ctx, typeof ( FeelingType ), __obj__ ) );
				dic.Pop ();
			}
			__obj__ = dic.Push ( __m_isRoad );
			this.m_isRoad = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isWater );
			this.m_isWater = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isBridge );
			this.m_isBridge = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isObject );
			this.m_isObject = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isHead );
			this.m_isHead = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isBranch );
			this.m_isBranch = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isMoveable );
			this.m_isMoveable = __obj__.boolValue;
			dic.Pop ();
			if ( dic.TryPush ( __m_sellable ) ) {
				__obj__ = dic;
				this.m_sellable = __obj__.boolValue;
				dic.Pop ();
			}
			__obj__ = dic.Push ( __m_storable );
			this.m_storable = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_continuable );
			this.m_continuable = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isPrevention );
			this.m_isPrevention = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isPark );
			this.m_isPark = __obj__.boolValue;
			dic.Pop ();
			__obj__ = dic.Push ( __m_isPublic );
			this.m_isPublic = __obj__.boolValue;
			dic.Pop ();
			if ( dic.TryPush ( __m_isShared ) ) {
				__obj__ = dic;
				this.m_isShared = __obj__.boolValue;
				dic.Pop ();
			}
			if ( dic.TryPush ( __m_isFlag ) ) {
				__obj__ = dic;
				this.m_isFlag = __obj__.boolValue;
				dic.Pop ();
			}
			if ( dic.TryPush ( __m_disableSkillBoost ) ) {
				__obj__ = dic;
				this.m_disableSkillBoost = __obj__.boolValue;
				dic.Pop ();
			}
			// id is required; the XorInt is built with the context rather than kept as the plain
			// int.
			__obj__ = dic.Push ( __m_id );
			this.m_id = new XorInt ( __obj__.intValue, ctx );
			dic.Pop ();
			// The version key v is optional; without it m_compatibleVersion keeps its prior value.
			if ( dic.TryPush ( __m_compatibleVersion ) ) {
				__obj__ = dic;
				this.m_compatibleVersion = new XorInt ( __obj__.intValue, ctx );
				dic.Pop ();
			}
		}

		/// <summary>
		/// 建物の名称。
		/// </summary>
		public string name { get { return m_name; } }

		/// <summary>
		/// 建物視聴者モードでの色。
		/// </summary>
		public Color color { get { return m_color.color; } }
		/// <summary>
		/// Returned as the ColorModel itself, unlike color, which unwraps to a UnityEngine Color.
		/// </summary>
		public ColorModel effectColor { get { return m_effectColor; } }

		/// <summary>
		/// Holds the enum default when the optional type key was absent.
		/// </summary>
		public FeelingType type { get { return m_type; } }

		/// <summary>
		/// 道路に属するかどうか。
		/// </summary>
		public bool isRoad { get { return m_isRoad; } }

		/// <summary>
		/// 水路に属するかどうか。
		/// </summary>
		public bool isWater { get { return m_isWater; } }

		/// <summary>
		/// 橋かどうか。
		/// </summary>
		public bool isBridge { get { return m_isBridge; } }

		/// <summary>
		/// 置物かどうか。
		/// </summary>
		public bool isObject { get { return m_isObject; } }

		/// <summary>
		/// 本社かどうか。
		/// </summary>
		public bool isHead { get { return m_isHead; } }

		/// <summary>
		/// 支社かどうか。
		/// </summary>
		public bool isBranch { get { return m_isBranch; } }

		/// <summary>
		/// 社長が移動させることが可能かどうか。
		/// </summary>
		public bool isMoveable { get { return m_isMoveable; } }

		/// <summary>
		/// 社長が売却することが可能かどうか。
		/// </summary>
		[Obsolete]
		public bool sellable { get { return m_sellable; } }

		/// <summary>
		/// 倉庫に収納することができるかどうか。
		/// </summary>
		public bool storable { get { return m_storable; } }

		/// <summary>
		/// 連続で置くことができるかどうか。
		/// </summary>
		public bool continuable { get { return m_continuable; } }

		/// <summary>
		/// 防災施設かどうか。
		/// </summary>
		public bool isPrevention { get { return m_isPrevention; } }

		/// <summary>
		/// 公園かどうか。
		/// </summary>
		public bool isPark { get { return m_isPark; } }

		/// <summary>
		/// 公共施設かどうか。
		/// </summary>
		public bool isPublic { get { return m_isPublic; } }

		/// <summary>
		/// プレイヤー間で共有（競合）されるかどうか。
		/// </summary>
		public bool isShared { get { return m_isShared; } }

		/// <summary>
		/// フラグ建物かどうか
		/// </summary>
		public bool isFlag { get { return m_isFlag; } }

		/// <summary>
		/// スキルで時短可能な建物かどうか
		/// </summary>
		public bool usableSkillBoost { get { return !m_disableSkillBoost; } }

		/// <summary>
		/// True for both head offices and branches; for example, isHead false and isBranch true
		/// gives true.
		/// </summary>
		public bool attachable { get { return m_isHead || m_isBranch; } }

		/// <summary>
		/// A staff's effect may pick buildings of this type; roads, water, objects and flags are
		/// left out.
		/// </summary>
		public bool isSelectableForStaffs { get { return !m_isRoad && !m_isWater && !m_isBridge && !m_isObject && !m_isFlag; } }
	}
}
