/*
 * Holds one static data record that ties a building to an item, with a count, a damage value and
 * optional animation, sound and tool asset names. Deserialize fills it from a keyed dictionary in
 * a fixed order, pushing into each key, reading the value and popping back. Required keys use
 * Push, while optional keys use TryPush so that a missing key leaves the field initializer in
 * place. GetBuilding finds the records for a building through an indexer, and NeedItem reports
 * whether any exist.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class BuildingDeleteItemDef : Def<BuildingDeleteItemDef>, IStaticSerializable, IBelongsToBuilding
	{
		[SerializableField( "buildingId" )]
		protected Def<BuildingDef>.Ref m_building;

		[SerializableField( "itemId" )]
		protected Def<ItemDef>.Ref m_item;

		[SerializableField( "count" ), NotEmpty]
		protected XorInt m_count;

		[SerializableField( "damage" ), NotEmpty]
		protected XorInt m_damage;

		/// <summary>
		/// When the key is absent, Deserialize keeps this initializer value; the same holds for the
		/// next two fields.
		/// </summary>
		[SerializableField( "damageAnimClipName" ), TemporaryOptional]
		protected string m_damageAnimClipName = "hit";

		[SerializableField( "damageSoundName" ), TemporaryOptional]
		protected string m_damageSoundName = "015_e_goldmine_dig";

		[SerializableField( "damageToolAssetName" ), TemporaryOptional]
		protected string m_damageToolAssetName = "Chara_Mob_P_Pickel";

		public BuildingDeleteItemDef()
		{
		}

		/// <summary>
		/// These keys are built once per type and reused by every Deserialize call.
		/// </summary>
		static DicKey __m_building = new DicKey( "buildingId" );
		static DicKey __m_item = new DicKey( "itemId" );
		static DicKey __m_count = new DicKey( "count" );
		static DicKey __m_damage = new DicKey( "damage" );
		static DicKey __m_damageAnimClipName = new DicKey( "damageAnimClipName" );
		static DicKey __m_damageSoundName = new DicKey( "damageSoundName" );
		static DicKey __m_damageToolAssetName = new DicKey( "damageToolAssetName" );
		static DicKey __m_id = new DicKey( "id" );
		static DicKey __m_compatibleVersion = new DicKey( "v" );
		/// <summary>
		/// Each Push, or each TryPush that succeeds, is matched by one Pop before the next key is
		/// read.
		/// </summary>
		void IStaticSerializable.Deserialize( SerializationContext ctx, IDeserializationRoot dic )
		{
			IDeserializationRoot root = null;
			root = dic.Push( __m_building );
			// A null node leaves the reference null instead of building a Ref.
			m_building = root.isNull ? null : new Def<BuildingDef>.Ref( new XorInt( root.intValue, ctx ) );
			dic.Pop();
			root = dic.Push( __m_item );
			m_item = root.isNull ? null : new Def<ItemDef>.Ref( new XorInt( root.intValue, ctx ) );
			dic.Pop();
			root = dic.Push( __m_count );
			m_count = new XorInt( root.intValue, ctx );
			dic.Pop();
			root = dic.Push( __m_damage );
			m_damage = new XorInt( root.intValue, ctx );
			dic.Pop();
			if ( dic.TryPush( __m_damageAnimClipName ) )
			{
				root = dic;
				// After a successful TryPush, dic itself stands on the child node, so it is read
				// directly; a node that is not a string goes through the general ObjSerializer
				// conversion.
				m_damageAnimClipName = root.isString ? root.stringValue : (string)ObjSerializer.DeserializeImpl( ctx, typeof( string ), root );
				dic.Pop();
			}

			if ( dic.TryPush( __m_damageSoundName ) )
			{
				root = dic;
				m_damageSoundName = root.isString ? root.stringValue : (string)ObjSerializer.DeserializeImpl( ctx, typeof( string ), root );
				dic.Pop();
			}

			if ( dic.TryPush( __m_damageToolAssetName ) )
			{
				root = dic;
				m_damageToolAssetName = root.isString ? root.stringValue : (string)ObjSerializer.DeserializeImpl( ctx, typeof( string ), root );
				dic.Pop();
			}

			// The id and the compatible version fill fields declared outside this class; "v" is
			// optional and is set only when present.
			root = dic.Push( __m_id );
			m_id = new XorInt( root.intValue, ctx );
			dic.Pop();
			if ( dic.TryPush( __m_compatibleVersion ) )
			{
				root = dic;
				m_compatibleVersion = new XorInt( root.intValue, ctx );
				dic.Pop();
			}
		}

		public BuildingDef building { get { return m_building.Value; } }
		public ItemDef item { get { return m_item.Value; } }
		public int count { get { return (int)m_count; } }
		public int damage { get { return (int)m_damage; } }
		public string damageAnimClipName { get { return m_damageAnimClipName; } }
		public string damageSoundName { get { return m_damageSoundName; } }
		public string damageToolAssetName { get { return m_damageToolAssetName; } }

		public static IEnumerable<BuildingDeleteItemDef> GetBuilding( BuildingDef building )
		{
			return Indexer<BuildingIndexer>().Get<BuildingDeleteItemDef>( building );
		}
	}

	static class BuildingDeleteItemDefExtensions
	{
		public static bool NeedItem( this BuildingDef building )
		{
			// A null building returns false without querying the indexer, and Any stops at the
			// first match.
			return building != null && BuildingDeleteItemDef.GetBuilding( building ).Any();
		}
	}
}
