/*
 * Defines a store entry that sells a building, reads it from serialized definition data, and
 * prices it by how many copies the user already owns. Deserialize fills this class's own fields
 * first, then the fields inherited from StoreDef and Def. Mandatory keys are read with Push;
 * optional keys are read with TryPush, so a missing optional key leaves its field initializer in
 * place. Pricing runs from GetPrice into GetCoinPrice, which counts copies of the building that
 * are placed and in storage. The static Get overloads look entries up by building or by level, and
 * the extension class wraps them and filters to entries with a coin price.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
	/// <summary>
	/// 店で売られる建物定義
	/// </summary>
	[StaticSerializable]
	public class StoreBuildingDef : StoreDef<StoreBuildingDef>, IStaticSerializable, IBelongsToBuilding, IHasBuildingParameter, IBuildingStoreItem
	{
		/// <summary>
		/// These four curve parameters drive GetCoinPrice from the third copy onward. The keys
		/// coinArg1 to coinArg3 map to the rate, straight and max fields.
		/// </summary>
		[SerializableField("coinBase", "上昇ベース")] protected XorInt m_coinBase;
		[SerializableField("coinArg1", "上昇係数")] protected XorFloat m_increaseRate;
		[SerializableField("coinArg2", "直線係数")] protected XorFloat m_straightRate;
		[SerializableField("coinArg3", "最大値")] protected XorInt m_coinMax;

		/// <summary>
		/// 建物への参照
		/// </summary>
		[SerializableField("buildingId")] protected Def<BuildingDef>.Ref m_building;
		/// <summary>
		/// 単位あたりの購入数
		/// </summary>
		[SerializableField("quantity")][Optional] protected int m_quantity = 1;
		/// <summary>
		/// アイテム参照
		/// </summary>
		[Optional][SerializableField("items")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StoreBuildingDef()
		{
		}
		#region IBelongsToBuilding members
		/// <summary>
		/// The name and icon both come from the referenced building, so they need m_building to
		/// hold a resolved reference.
		/// </summary>
		public override string name { get { return m_building.Value.name; } }
		/// <summary>
		/// This explicit interface member exposes the referenced building's default parameter
		/// rather than a value stored on this entry.
		/// </summary>
		BuildingParameterDef IHasBuildingParameter.buildingParam { get { return building.defaultParam; } }
		#endregion
		/// <summary>
		/// デシリアライズ
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			{
				// This is a mandatory key, read with Push and no check, unlike the TryPush blocks
				// below. Every Push is paired with a Pop to return the reader to this object's
				// level.
				var d = dic.Push (m_cache_coinBase);
				m_coinBase = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_increaseRate);
				m_increaseRate = (XorFloat)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(XorFloat), d);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_straightRate);
				m_straightRate = (XorFloat)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(XorFloat), d);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_coinMax);
				m_coinMax = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_building);
				// A null value in the data gives a null reference instead of a Ref, and building,
				// name and icon all go through that reference.
				m_building = d.isNull ? null : new Def<BuildingDef>.Ref(new XorInt(d.intValue, ctx));
				dic.Pop ();
			}
			// This key is optional: when it is absent, m_quantity keeps its initializer of 1.
			if( dic.TryPush (m_cache_quantity)) {
				var d = dic;
				m_quantity = d.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (m_cache_items)) {
				var d = dic;
				// An explicit null replaces the default empty list with null, while an absent key
				// keeps the empty list.
				if (d.isNull) {
					m_items = null;
				} else {
					var count = d.listCount;
					m_items = new List<ItemModel> (count);
					for (int i = 0; i < count; ++i) {
						// Each element is entered by index and popped before the next one, so the
						// reader stays positioned on the list.
						d.Push (i);
						var item = (ItemModel)ObjSerializer.DeserializeIStaticSerializable (ctx, typeof(ItemModel), d);
						d.Pop ();
						m_items.Add (item);
					}
				}
				dic.Pop ();
			}
			{
				// From here on the fields belong to StoreDef and then Def; this method reads the
				// whole field set, inherited fields included.
				var d = dic.Push (m_cache_category);
				m_category = d.isNull ? null : new Def<StoreCategoryDef>.Ref(new XorInt(d.intValue, ctx));
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_requiredLevel);
				m_requiredLevel = d.isNull ? null : new Def<LevelDef>.Ref(new XorInt(d.intValue, ctx));
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_requiredVipLevel);
				m_requiredVipLevel = d.isNull ? null : new Def<VipLevelDef>.Ref(new XorInt(d.intValue, ctx));
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_coin);
				m_coin = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_point);
				m_point = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			// The keys gold, startAt and endAt are optional. Absent dates keep MinValue and
			// MaxValue, which leaves the sale window open.
			if (dic.TryPush (m_cache_gold)) {
				var d = dic;
				m_gold = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (m_cache_startAt)) {
				var d = dic;
				m_startAt = (DateTime)ObjSerializer.DeserializeDateTime (ctx, typeof(DateTime), d);
				dic.Pop ();
			}
			if (dic.TryPush (m_cache_endAt)) {
				var d = dic;
				m_endAt = (DateTime)ObjSerializer.DeserializeDateTime (ctx, typeof(DateTime), d);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_id);
				m_id = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			if( dic.TryPush (m_cache_compatibleVersion)) {
				var d = dic;
				m_compatibleVersion = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
		}
		// cache of field-name-to-integer-index mapping
		private static DicKey m_cache_coinBase = new DicKey ("coinBase");
		private static DicKey m_cache_increaseRate = new DicKey ("coinArg1");
		private static DicKey m_cache_straightRate = new DicKey ("coinArg2");
		private static DicKey m_cache_coinMax = new DicKey ("coinArg3");
		private static DicKey m_cache_building = new DicKey ("buildingId");
		private static DicKey m_cache_quantity = new DicKey ("quantity");
		private static DicKey m_cache_items = new DicKey ("items");
		private static DicKey m_cache_category = new DicKey ("storeCategoryId");
		private static DicKey m_cache_requiredLevel = new DicKey ("levelId");
		private static DicKey m_cache_requiredVipLevel = new DicKey ("vipLevelId");
		private static DicKey m_cache_coin = new DicKey ("coin");
		private static DicKey m_cache_point = new DicKey ("point");
		private static DicKey m_cache_gold = new DicKey ("gold");
		private static DicKey m_cache_startAt = new DicKey ("startAt");
		private static DicKey m_cache_endAt = new DicKey ("endAt");
		private static DicKey m_cache_id = new DicKey ("id");
		private static DicKey m_cache_compatibleVersion = new DicKey ("v");
		
		/// <summary>
		/// 建物
		/// </summary>
		public BuildingDef building { get { return m_building.Value; } }

		/// <summary>
		/// 建設数
		/// </summary>
		public int quantity { get { return m_quantity; } }

		/// <summary>
		/// アイテム
		/// </summary>
		public override List<ItemModel> items { get { return m_items; } }
		public override SpriteRepresentation icon { get { return building.icon; } }

		public override PriceModel GetPrice (UserModel user)
		{
			return new PriceModel (GetCoinPrice (user), m_gold, m_point, items);
		}

		private int GetCoinPrice (UserModel user)
		{
			// The count covers copies of this building that are placed plus those held in storage.
			int ownCount = user.buildings.userBuildingCount [user].Count (building) + user.storageBuildings.Count (building);
			// The first copy costs m_coin and the second costs m_coinBase without clamping; only
			// the third copy onward uses the curve.
			if (ownCount == 0) {
				return m_coin;
			} else if (ownCount == 1) {
				return m_coinBase;
			} else {
				// Example: with base 100, rate 0.5, straight 10, max 1000 and ownCount 3, count is
				// 2 and countSq is 4, so 100 + 4*100*0.5 + 4*10 = 340. That lies inside 0..1000
				// and rounds to 340.
				var count = ownCount - 1;
				var countSq = count * count;
				return (int)UnityEngine.Mathf.Round (
					UnityEngine.Mathf.Clamp ( 
						(int)m_coinBase + countSq * (int)m_coinBase * (float)m_increaseRate + countSq * (float)m_straightRate,
						0, 
						(int)m_coinMax));
			}
		}

		/// <summary>
		/// This is true only strictly between startAt and endAt, compared against
		/// TimeProvider.time, so a time equal to either bound counts as outside the period.
		/// </summary>
		public bool isInBuyingPeriod {
			get {
				return (startAt < TimeProvider.time && endAt > TimeProvider.time);
			}
		}

		public static IEnumerable<StoreBuildingDef> Get (BuildingDef building)
		{
			// The lookup goes through the BuildingIndexer index instead of scanning every entry.
			return Def<StoreBuildingDef>.Indexer<BuildingIndexer> ().Get<StoreBuildingDef> (building);
		}

		public static IEnumerable<StoreBuildingDef> Get (LevelDef level)
		{
			// This scans every entry and compares requiredLevel, which is read through SafeValue,
			// with the given level.
			return GetAll ().Where (x => x.requiredLevel == level);
		}
	}

	static class StoreBuildingDefExtensions
	{
		public static IEnumerable<StoreBuildingDef> GetStores (this BuildingParameterDef buildingParam)
		{
			return buildingParam.building.GetStores ();
		}

		public static IEnumerable<StoreBuildingDef> GetStores (this BuildingDef building)
		{
			return StoreBuildingDef.Get (building);
		}
		
		public static IEnumerable<StoreBuildingDef> CoinStores (this IEnumerable<StoreBuildingDef> prices)
		{
			// Prices are computed for Session.current.self, so the result depends on that user's
			// current building counts. Entries whose coin part is zero or less are dropped.
			return prices.Where (x => x.GetPrice (Session.current.self).coin > 0);
		}
	}
}
