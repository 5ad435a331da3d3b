/*
 * Links a building type to a mob def with a type and a count, loaded from a keyed dictionary; the
 * properties resolve the two Refs to their defs.
 */
using UnityEngine;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class BuildingTypeMobDef : Def<BuildingTypeMobDef>, IStaticSerializable
	{
		[SerializableField("buildingTypeId", "building type def")]
		protected Def<BuildingTypeDef>.Ref m_buildingType;
		[SerializableField("mobId", "mob def")]
		protected Def<MobDef>.Ref m_mob;
		[SerializableField("type", "type")]
		protected BuildingTypeMobType m_type;
		[SerializableField("count")]
		XorInt m_count;

		static DicKey __m_buildingType = new DicKey("buildingTypeId");
		static DicKey __m_mob = new DicKey("mobId");
		static DicKey __m_type = new DicKey("type");
		static DicKey __m_count = new DicKey("count");
		static DicKey __m_id = new DicKey("id");
		static DicKey __m_compatibleVersion = new DicKey("v");
		/// <summary>
		/// Every field here is a required key; only v is read with TryPush. A null buildingTypeId
		/// or mobId entry leaves the matching Ref null.
		/// </summary>
		void IStaticSerializable.Deserialize ( SerializationContext ctx, IDeserializationRoot dic ) {
			IDeserializationRoot __obj__;
			__obj__ = dic.Push ( __m_buildingType );
			this.m_buildingType = !__obj__.isNull ? new Def<BuildingTypeDef>.Ref ( new XorInt ( __obj__.intValue, ctx ) ) : null;
			dic.Pop ();
			__obj__ = dic.Push ( __m_mob );
			this.m_mob = !__obj__.isNull ? new Def<MobDef>.Ref ( new XorInt ( __obj__.intValue, ctx ) ) : null;
			dic.Pop ();
			__obj__ = dic.Push ( __m_type );
			// The entry is turned into a BuildingTypeMobType by ObjSerializer.DeserializeEnum.
			this.m_type = ( BuildingTypeMobType )( ObjSerializer.DeserializeEnum ( ctx, typeof ( BuildingTypeMobType ), __obj__ ) );
			dic.Pop ();
			__obj__ = dic.Push ( __m_count );
			this.m_count = new XorInt ( __obj__.intValue, ctx );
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

		public BuildingTypeDef buildingtype { get { return m_buildingType.Value; } }
		public MobDef mob { get { return this.m_mob.Value; } }
		public BuildingTypeMobType type { get { return m_type; } }
		/// <summary>
		/// Explicit cast from the stored XorInt back to a plain int.
		/// </summary>
		public int count { get { return (int)m_count; } }
	}
}
