/*
 * Defines how strongly one building type affects another and looks that value up by type pair.
 * Each def is registered in BuildingTypeEffectIndexer under a key packed from both type ids. Get
 * builds that indexer on first use and returns a shared zero-valued Null def for pairs with no
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class BuildingTypeEffectDef : Def<BuildingTypeEffectDef>, IStaticSerializable
	{
		/// <summary>
		/// Shared fallback with value 0, created in the static constructor; Get returns it instead
		/// of null.
		/// </summary>
		public static readonly BuildingTypeEffectDef Null;

		[SerializableField("buildingTypeId")]
		Def<BuildingTypeDef>.Ref m_buildingType;
		[SerializableField("targetTypeId")]
		Def<BuildingTypeDef>.Ref m_targetTypeId;
		[SerializableField("effect", "自身への影響")]
		protected XorFloat m_value;

		static DicKey __m_buildingType = new DicKey("buildingTypeId");
		static DicKey __m_targetTypeId = new DicKey("targetTypeId");
		static DicKey __m_value = new DicKey("effect");
		static DicKey __m_id = new DicKey("id");
		static DicKey __m_compatibleVersion = new DicKey("v");
		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot __obj__;
			__obj__ = dic.Push ( __m_buildingType );
			// Each reference id is wrapped in an XorInt and then a Ref; a null entry leaves the
			// Ref null.
			this.m_buildingType = !__obj__.isNull ? new Def<BuildingTypeDef>.Ref ( new XorInt ( __obj__.intValue, ctx ) ) : null;
			dic.Pop ();
			__obj__ = dic.Push ( __m_targetTypeId );
			this.m_targetTypeId = !__obj__.isNull ? new Def<BuildingTypeDef>.Ref ( new XorInt ( __obj__.intValue, ctx ) ) : null;
			dic.Pop ();
			__obj__ = dic.Push ( __m_value );
			this.m_value = (XorFloat)( ObjSerializer.DeserializeIObjSerializable ( ctx, typeof ( XorFloat ), __obj__ ) );
			dic.Pop ();
			__obj__ = dic.Push ( __m_id );
			this.m_id = new XorInt ( __obj__.intValue, ctx );
			dic.Pop ();
			if ( dic.TryPush ( __m_compatibleVersion ) ) {
				__obj__ = dic;
				this.m_compatibleVersion = new XorInt ( __obj__.intValue, ctx );
				dic.Pop ();
			}
		}

		/// <summary>
		/// 影響を与える側の型
		/// </summary>
		public BuildingTypeDef buildingType { get { return m_buildingType.Value; } }

		/// <summary>
		/// 影響を受ける側の型
		/// </summary>
		public BuildingTypeDef targetType { get { return m_targetTypeId.Value; } }

		/// <summary>
		/// 影響を受ける側の型に与えられる影響値
		/// </summary>
		public float value { get { return m_value; } }

		/// <summary>
		/// 自身のイメージを下げる代わりに他の地域へ影響を与える時の影響値
		/// </summary>
		public float rateForOthers { get { return m_value; } }

		public BuildingTypeEffectDef() {
		}

		/// <summary>
		/// Private constructor, called only by the static constructor to build Null.
		/// </summary>
		BuildingTypeEffectDef(float rate) {
			m_value = (XorFloat)rate;
		}

		static BuildingTypeEffectDef()
		{
			Null = new BuildingTypeEffectDef(0f);
		}

		public static BuildingTypeEffectDef Get(BuildingTypeDef type1, BuildingTypeDef type2)
		{
			// The indexer is fetched on the first Get and reused for every later call.
			if (s_buildingTypeEffectIndexer == null) {
				s_buildingTypeEffectIndexer = Def<BuildingTypeEffectDef>.Indexer<BuildingTypeEffectIndexer> ();
			}
			return s_buildingTypeEffectIndexer.Get (type1, type2);
		}

		static BuildingTypeEffectIndexer s_buildingTypeEffectIndexer = null;
	}

	class BuildingTypeEffectIndexer : Indexer<BuildingTypeEffectDef>
	{
		Dictionary<int, BuildingTypeEffectDef> m_dic = new Dictionary<int, BuildingTypeEffectDef>();

		public override void OnAddElement (BuildingTypeEffectDef o)
		{
			// The key puts the source id in the bits above the low 8 and the target id in the low
			// 8: source 3 and target 5 give (3 << 8) | 5 = 773. Target ids must stay below 256 for
			// each pair to get its own key, and a later def with the same pair replaces the
			// earlier one.
			m_dic [(o.buildingType.id << 8) | o.targetType.id] = o;
		}

		public override void OnRemoveElement (BuildingTypeEffectDef o)
		{
			m_dic.Remove((o.buildingType.id << 8) | o.targetType.id);
		}

		public BuildingTypeEffectDef Get(BuildingTypeDef type1, BuildingTypeDef type2)
		{
			BuildingTypeEffectDef value;
			// Uses the same packing as OnAddElement, so argument order matters: (A, B) and (B, A)
			// are different entries.
			if (m_dic.TryGetValue ((type1.id << 8) | type2.id, out value)) {
				return value;
			}
			return BuildingTypeEffectDef.Null;
		}
	}
}
