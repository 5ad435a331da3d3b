/*
 * Holds the per-level statistics of a building definition, such as power, water and people supply
 * and demand, coin accrual, buyout and level-up costs, hp and presentation data, and loads them
 * from a serialized dictionary. Rows are indexed by building and level through LevelIndexer, and
 * the static Get, GetDefault, GetLast, GetNext and GetPrev helpers navigate that index. Most
 * values are exposed only as explicit IBuildingParameter members, so callers reach them through
 * the interface. The row is also its own IHasBuildingParameter, which lets the generate-item
 * extensions run on it directly.
 */
using System;
using President.Models.Defs.Internals;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Object = UnityEngine.Object;

namespace President.Models.Defs
{
	/// <summary>
	/// 建物保持データ
	/// </summary>
	[StaticSerializable]

	public class BuildingParameterDef : Def<BuildingParameterDef>, IStaticSerializable, ILevelable, IBuildingParameter, IHasBuildingParameter
	{
		#region Serialize target

		[SerializableField("buildingId")]
		private Def<BuildingDef>.Ref m_building;

		[SerializableField("level")]
		protected XorInt m_level;

		/// <summary>
		/// The X extent of the effect range; IBuildingParameter.effectRange pairs it with
		/// effectRangeY into a Vector2.
		/// </summary>
		[SerializableField("effectRangeX", "影響範囲Y")]
		protected XorInt m_effectRangeX;
		[SerializableField("effectRangeY", "影響範囲Y")]
		protected XorInt m_effectRangeY;

		[SerializableField("electricity", "この建物が供給する電力")]
		protected XorInt m_electricity;

		[SerializableField("water", "この建物が供給する水力")]
		protected XorInt m_water;

		[SerializableField("needElectricity", "建物が消費する電力")]
		protected XorInt m_needElectricity;

		[SerializableField("needWater", "建物が消費する水力")]
		protected XorInt m_needWater;

		[SerializableField("peopleCapacity", "建物が収容できる人口")]
		protected XorInt m_peopleCapacity;

		[SerializableField("people", "建物が供給できる人口")]
		protected XorInt m_people;

		/// <summary>
		/// Read only through the public increaseTime property; the interface's increaseCoin exposes
		/// maxCoin instead.
		/// </summary>
		[SerializableField("increaseTime", "コインが最大まで貯まるのにかかる時間")]
		private ScalableTimeSpan m_increaseTime;

		[SerializableField("maxCoin", "貯められるコインの最大枚数")]
		private XorInt m_maxCoin;

		[SerializableField("saleCoin", "コイン")]
		protected XorInt m_coin;

		/// <summary>
		/// Stays null when the convertItems key is absent, and IBuildingParameter.convertItems
		/// passes that null on unchanged.
		/// </summary>
		[Optional, SerializableField("convertItems", "分解後のアイテム")]
		protected List<Reward> m_convertItems;

		[SerializableField("buyoutTime")]
		protected ScalableTimeSpan m_buyoutTime;

		[SerializableField("buyoutCoin")]
		protected XorInt m_buyoutCoin;

		// 即時完了RateDef
		[TemporaryOptional, SerializableField("buyoutRateId")]
		protected Def<BuyoutRateDef>.Ref m_buyoutRates = new Def<BuyoutRateDef>.Ref(2);
		
		[SerializableField("productItemNum", "生産アイテム枠数")]
		protected XorInt m_productItemNum;

		[SerializableField("levelUpTime", "建設、レベルアップ、ランクアップにかかる時間")]
		protected ScalableTimeSpan m_needTime;

		[SerializableField("levelUpCoin", "建設、レベルアップ、ランクアップにかかるコイン")]
		protected XorInt m_levelUpCoin;

		[SerializableField("repairCoin", "建設、レベルアップ、ランクアップにかかるコイン")]
		protected XorInt m_repairCoin;

		[SerializableField("levelUpPoint", "建設、レベルアップ、ランクアップにかかるバトルポイント")]
		protected XorInt m_levelUpPoint;

		/// <summary>
		/// Starts as an empty list, so HasActiveObject returns false when the mobIds key is absent;
		/// an explicit null in the data replaces it with null.
		/// </summary>
		[TemporaryOptional, SerializableField("mobIds", "スプライト表示後にアクティブにするオブジェクトの候補リスト")]
		protected List<int> m_activatedObjects = new List<int>();

		[SerializableField("height", "昇格演出で使用する壁の高さ")]
		protected XorInt m_height;

		/// <summary>
		/// Keeps 100 when the hp key is missing from the data.
		/// </summary>
		[TemporaryOptional, SerializableField("hp", "アタッカーの攻撃に対するHP")]
		protected XorInt m_hp = 100;


		/// <summary>
		/// Required key whose node may be null; GetLevelUpItems turns a null list into an empty
		/// sequence.
		/// </summary>
		[SerializableField("levelUpItems", "建設、レベルアップ、ランクアップにかかるアイテム")]
		protected List<ItemModel> m_levelUpItems;

		#endregion


		#region Accessible property
		BuildingDef IHasBuildingDef.def { get { return building; } }
		/// <summary>
		/// For level indexing, the row's own id is the value, m_level is the target, and the
		/// building definition is the tag that groups rows of one building.
		/// </summary>
		int ILevelable.GetValue() { return id; }
		int ILevelable.GetTargetValue() { return m_level; }
		object ILevelable.tag { get { return m_building.Value; } }

		/// <summary>
		/// Returns itself, so IHasBuildingParameter extensions such as HasGenerateItem in Validate
		/// work on a bare parameter row.
		/// </summary>
		BuildingParameterDef IHasBuildingParameter.buildingParam { get { return this; } }

		/// <summary>
		/// Shape and cost come from the building definition, so they are the same for every level
		/// of that building.
		/// </summary>
		Vector2 IBuildingParameter.shape { get { return building.shape; } }
		/// <summary> 建物設置に必要なコイン（1つなので解放済みのパラメータなら共通） </summary>
		int IBuildingParameter.cost { get { return building.cost; } }

		Vector2 IBuildingParameter.effectRange { get { return new Vector2(effectRangeX, effectRangeY); } }
		int IBuildingParameter.electricity { get { return m_electricity; } }
		int IBuildingParameter.water { get { return m_water; } }
		int IBuildingParameter.needElectricity { get { return m_needElectricity; } }
		int IBuildingParameter.needWater { get { return m_needWater; } }
		int IBuildingParameter.peopleCapacity { get { return m_peopleCapacity; } }
		int IBuildingParameter.people { get { return m_people; } }
		/// <summary>
		/// Returns the stored maximum coin count converted to double, not a per-time rate; the fill
		/// time is the separate increaseTime property.
		/// </summary>
		double IBuildingParameter.increaseCoin
		{
			get { return (int)m_maxCoin; }
		}
		int IBuildingParameter.coin { get { return m_coin; } }
		List<Reward> IBuildingParameter.convertItems { get { return m_convertItems; } }

		ScalableTimeSpan IBuildingParameter.buyoutTime { get { return m_buyoutTime; } }
		/// <summary>
		/// A new PriceModel is built on each read, carrying buyoutCoin as its first value and 0 for
		/// the next two.
		/// </summary>
		PriceModel IBuildingParameter.buyoutPrice { get { return new PriceModel(m_buyoutCoin, 0, 0); } }
		BuyoutRateDef IBuildingParameter.buyoutRates { get { return m_buyoutRates.Value; } }

		int IBuildingParameter.productItemNum { get { return m_productItemNum; } }

		ScalableTimeSpan IBuildingParameter.needTime { get { return m_needTime; } }

		public BuildingDef building { get { return m_building.Value; } }
		/// <summary>
		/// OBJECT for the objects of the field, USER for the buildings players own; no data marks a
		/// building as a square or a menu.
		/// </summary>
		public BuildingType type { get { return building.type.isObject ? BuildingType.OBJECT : BuildingType.USER; } }
		public int level { get { return m_level; } }
		private int effectRangeX { get { return m_effectRangeX; } }
		private int effectRangeY { get { return m_effectRangeY; } }

		public ScalableTimeSpan increaseTime { get { return m_increaseTime; } }

		public int buyoutCoin { get { return m_buyoutCoin; } }

		/// <summary> レベルアップに必要なコインの量 </summary>
		public int levelUpCoin { get { return m_levelUpCoin; } }
		/// <summary> 修理コインの量 </summary>
		public int repairCoin { get { return m_repairCoin; } }
		/// <summary> 所持ポイントが増加する量 </summary>
		public int levelUpPoint { get { return m_levelUpPoint; } }

		/// <summary> レベルアップに必要なアイテムの量 </summary>
		public PriceModel levelUpPrice { get { return new PriceModel(this.levelUpCoin, 0, this.levelUpPoint, this.GetLevelUpItems().ToList()); } }

		public int height
		{
			get { return m_height; }
		}

		public int hp
		{
			get { return m_hp; }
		}

		/// <summary>
		/// False for both a null list and an empty one.
		/// </summary>
		public bool HasActiveObject()
		{
			return (!m_activatedObjects.IsNullOrEmpty());
		}

		/// <summary> 指定した値で複数の候補リストに対し、共通して持っている値を返す(ランダム) </summary>
		public int ChooseActiveObject(List<int> _targets, System.Random rnd)
		{
			// Intersect keeps the order of _targets and drops duplicates before Choose picks:
			// targets [3, 5, 7, 5] and stored [5, 7, 9] give [5, 7].
			var match = _targets.Intersect(m_activatedObjects).ToList();
			// -1 is returned when the two lists share no id, so callers must test for it.
			if (match.IsNullOrEmpty()) return -1;//該当無し

			return match.Choose(rnd);
		}

		//建設、レベルアップ、ランクアップにかかるアイテム
		public IEnumerable<ItemModel> GetLevelUpItems()
		{
			// Never returns null, even when levelUpItems was deserialized as null.
			return m_levelUpItems ?? Enumerable.Empty<ItemModel>();
		}
		#endregion

		#region Other static method
		/// <summary>
		/// Falls back to GetLast whenever the requested level has no row, including levels below
		/// the first. With levels 1 to 5 defined, both Get(b, 8) and Get(b, 0) return the level-5
		/// row.
		/// </summary>
		public static BuildingParameterDef Get(BuildingDef building, int level)
		{
			var ret = Def<BuildingParameterDef>.Indexer<LevelIndexer>().Get<BuildingParameterDef>(level, building);
			if (ret == null)
			{
				ret = GetLast(building);
			}
			return ret;
		}

		/// <summary>
		/// Returns the first row the indexer holds for this building.
		/// </summary>
		public static BuildingParameterDef GetDefault(BuildingDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer>().GetFirst<BuildingParameterDef>(building);
		}

		public static BuildingParameterDef GetLast(BuildingDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer>().GetLast<BuildingParameterDef>(building);
		}

		public static BuildingParameterDef GetNext(BuildingParameterDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer>().GetNext<BuildingParameterDef>(building);
		}

		public static BuildingParameterDef GetPrev(BuildingParameterDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer>().GetPrev<BuildingParameterDef>(building);
		}

		#endregion

		#region Implements of IStaticSerializable
		/// <summary>
		/// Follows the same Push/Pop order as the other definitions. Most keys are required, while
		/// convertItems, buyoutRateId, mobIds, hp and v use TryPush and keep their initializers
		/// when absent.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot tmpDic = null;

			tmpDic = dic.Push(KEY_m_building);
			m_building = (tmpDic.isNull ? null : new Def<BuildingDef>.Ref(new XorInt(tmpDic.intValue, ctx)));
			dic.Pop();

			tmpDic = dic.Push(KEY_m_level);
			m_level = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_effectRangeX);
			m_effectRangeX = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_effectRangeY);
			m_effectRangeY = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_electricity);
			m_electricity = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_water);
			m_water = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_needElectricity);
			m_needElectricity = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_needWater);
			m_needWater = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_peopleCapacity);
			m_peopleCapacity = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_people);
			m_people = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_increaseTime);
			m_increaseTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tmpDic);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_maxCoin);
			m_maxCoin = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_coin);
			m_coin = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			if (dic.TryPush(KEY_m_convertItems))
			{
				tmpDic = dic;
				if (tmpDic.isNull)
				{
					m_convertItems = null;
				}
				else
				{
					// List nodes are walked by index: each element is pushed on tmpDic, read and
					// popped before the next one, with the list capacity preset to listCount.
					int rewardCount = tmpDic.listCount;
					m_convertItems = new List<Reward>(rewardCount);
					for (int i = 0; i < rewardCount; i++)
					{
						tmpDic.Push(i);
						// Rewards go through DeserializeObject, whereas levelUpItems uses
						// DeserializeIStaticSerializable.
						var reward = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), tmpDic);
						tmpDic.Pop();
						m_convertItems.Add(reward);
					}
				}
				dic.Pop();
			}

			tmpDic = dic.Push(KEY_m_buyoutTime);
			m_buyoutTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tmpDic);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_buyoutCoin);
			m_buyoutCoin = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			// When buyoutRateId is absent, the initializer's reference built from 2 is kept; an
			// explicit null in the data replaces it with null.
			if (dic.TryPush(KEY_m_buyoutRates))
			{
				tmpDic = dic;
				m_buyoutRates = (tmpDic.isNull ? null : new Def<BuyoutRateDef>.Ref(new XorInt(tmpDic.intValue, ctx)));
				dic.Pop();
			}

			tmpDic = dic.Push(KEY_m_productItemNum);
			m_productItemNum = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_needTime);
			m_needTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tmpDic);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_levelUpCoin);
			m_levelUpCoin = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_repairCoin);
			m_repairCoin = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_levelUpPoint);
			m_levelUpPoint = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_height);
			m_height = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			// This key is required and read with Push, but a null node is allowed and gives a null
			// list.
			tmpDic = dic.Push(KEY_m_levelUpItems);
			if (tmpDic.isNull)
			{
				m_levelUpItems = null;
			}
			else
			{
				int itemCount = tmpDic.listCount;
				m_levelUpItems = new List<ItemModel>(itemCount);
				for (int i = 0; i < itemCount; i++)
				{
					tmpDic.Push(i);
					var levelUpItem = (ItemModel)ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(ItemModel), tmpDic);
					tmpDic.Pop();
					m_levelUpItems.Add(levelUpItem);
				}
			}
			dic.Pop();

			if (dic.TryPush(KEY_m_activatedObjects))
			{
				tmpDic = dic;
				if (tmpDic.isNull)
				{
					m_activatedObjects = null;
				}
				else
				{
					int objectCount = tmpDic.listCount;
					m_activatedObjects = new List<int>(objectCount);
					for (int i = 0; i < objectCount; i++)
					{
						tmpDic.Push(i);
						// Mob ids are stored as plain ints, unlike the scalar fields, which are
						// wrapped in XorInt.
						int objectId = tmpDic.intValue;
						tmpDic.Pop();
						m_activatedObjects.Add(objectId);
					}
				}
				dic.Pop();
			}

			if (dic.TryPush(KEY_m_hp))
			{
				tmpDic = dic;
				m_hp = new XorInt(tmpDic.intValue, ctx);
				dic.Pop();
			}

			tmpDic = dic.Push(KEY_m_id);
			m_id = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();
			if (dic.TryPush(KEY_m_compatibleVersion))
			{
				tmpDic = dic;
				m_compatibleVersion = new XorInt(tmpDic.intValue, ctx);
				dic.Pop();
			}
		}
		#endregion

		#region Implements of Def<BuildingParameter>
		public override void Validate()
		{
			var prod = this.HasGenerateItem() || this.HasProductItem();
			var prod_value = 0;
			prod_value += (this.HasGenerateItem() ? 1 : 0);
			prod_value += (this.HasProductItem() ? 1 : 0);
			if (prod)
			{
			}

			// 時間による加算系建物（マンション等）
			if (m_maxCoin <= 0 && increaseTime > TimeSpan.Zero)
			{
			}

			// 電気系チェック
			if (m_needWater <= 0 && m_needElectricity > 0)
			{
			}
		}

		/// <summary>
		/// Each call wraps this row in a new TemporaryBoundBuilding, giving an
		/// IHasBuildingParameter object separate from the row itself.
		/// </summary>
		public IHasBuildingParameter GetTemporary()
		{
			return new TemporaryBoundBuilding(this);
		}

		public LevelDef requiredLevel
		{
			get
			{
				// Every parameter row reports the level 1 definition as its requirement, whatever
				// its own m_level is.
				return Def<LevelDef>.Get(1);//レベル1から配置可能
			}
		}
		#endregion

		#region Private/Protected member

		/// <summary>
		/// Several keys differ from their field names: m_coin is stored as saleCoin, m_needTime as
		/// levelUpTime and m_activatedObjects as mobIds.
		/// </summary>
		private static DicKey KEY_m_building = new DicKey("buildingId");
		private static DicKey KEY_m_level = new DicKey("level");
		private static DicKey KEY_m_effectRangeX = new DicKey("effectRangeX");
		private static DicKey KEY_m_effectRangeY = new DicKey("effectRangeY");
		private static DicKey KEY_m_electricity = new DicKey("electricity");
		private static DicKey KEY_m_water = new DicKey("water");
		private static DicKey KEY_m_needElectricity = new DicKey("needElectricity");
		private static DicKey KEY_m_needWater = new DicKey("needWater");
		private static DicKey KEY_m_peopleCapacity = new DicKey("peopleCapacity");
		private static DicKey KEY_m_people = new DicKey("people");
		private static DicKey KEY_m_increaseTime = new DicKey("increaseTime");
		private static DicKey KEY_m_maxCoin = new DicKey("maxCoin");
		private static DicKey KEY_m_coin = new DicKey("saleCoin");
		private static DicKey KEY_m_convertItems = new DicKey("convertItems");
		private static DicKey KEY_m_buyoutTime = new DicKey("buyoutTime");
		private static DicKey KEY_m_buyoutCoin = new DicKey("buyoutCoin");
		private static DicKey KEY_m_buyoutRates = new DicKey("buyoutRateId");
		private static DicKey KEY_m_productItemNum = new DicKey("productItemNum");
		private static DicKey KEY_m_needTime = new DicKey("levelUpTime");
		private static DicKey KEY_m_levelUpCoin = new DicKey("levelUpCoin");
		private static DicKey KEY_m_repairCoin = new DicKey("repairCoin");
		private static DicKey KEY_m_levelUpPoint = new DicKey("levelUpPoint");
		private static DicKey KEY_m_height = new DicKey("height");
		private static DicKey KEY_m_levelUpItems = new DicKey("levelUpItems");
		private static DicKey KEY_m_activatedObjects = new DicKey("mobIds");
		private static DicKey KEY_m_hp = new DicKey("hp");
		private static DicKey KEY_m_id = new DicKey("id");
		private static DicKey KEY_m_compatibleVersion = new DicKey("v");
		#endregion
	}
}
