/*
 * Tracks a building's production queue: a list of products, each with its upgrade item results,
 * and one start time for the whole queue. The start time is set when the first product enters an
 * empty queue. Each product finishes after the ones before it, so isCompletedItem walks the queue,
 * adding each product's time to the start. GetStartedAt shifts the stored time by the building's
 * offset at newer compatibility levels. ProductItemsExtension tells whether a building has
 * anything queued.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using President.Models.Defs;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// 生産物作成中モデル
	/// </summary>
	public class ProductItemModel
	{
		/// <summary>
		/// 作成アイテム
		/// </summary>
		[SerializableField("productItems"), TemporaryOptional]
		List<ProductUpgradeItemModel> m_products = new List<ProductUpgradeItemModel>();

		// 登録移行アイテム開始時間
		[SerializableField("time")]
		private DateTime m_startedAt;

		public ProductItemModel()
		{

		}

		/// <summary>
		/// defから初期化する
		/// </summary>
		public ProductItemModel(BuildingProductItemDef def)
		{
			// The queue is empty at this point, so this also stamps the start time with the
			// current time.
			AddReservingItem(def.Reference);
		}

		public DateTime GetStartedAt(BuildingModel building) {
			// From compatibility level 102 the building's collected-at offset is added to the
			// stored time. Below that level the stored time is returned as is.
			if (VersionContext.IsCompatibleWith(102)) {
				return m_startedAt + building.GetCollectedAtOffset(); 
			}
			return m_startedAt;
		}

		/// <summary>
		/// 移行アイテム開始時刻を延長させる
		/// </summary>
		/// <param name='span'>
		/// Span.
		/// </param>
		public void AddStartedAt(TimeSpan span)
		{
			m_startedAt += span;
		}

		/// <summary>
		/// 生産開始時刻を決め打ちできるように
		/// </summary>
		public void SetStartedAt(DateTime time)
		{
			m_startedAt = time;
		}

		#region 参照アイテム一覧

		/// <summary>
		/// BuldingProductItemを取得する
		/// </summary>
		public BuildingProductItemDef GetItem(int index = 0)
		{
			// An index past the end returns null instead of throwing. Negative indices are not
			// checked.
			if (m_products.Count <= index) {
				return null;
			}
	
			return m_products[index].product;
		}

		/// <summary>
		/// upgradeItemを取得する
		/// </summary>
		public List<UpgradeItemModel> GetResult(int index = 0)
		{
			if (m_products.Count <= index) {
				return null;
			}

			return m_products[index].items;	
		}


		/// <summary>
		/// Replaces the list reference without copying and leaves the start time unchanged.
		/// </summary>
		public void SetProducts(List<ProductUpgradeItemModel> results)
		{
			m_products = results;
		}
		#endregion
		

		/// <summary>
		/// productItemを追加する
		/// </summary>
		/// <param name='_ref'>
		/// Product.
		/// </param>
		public void AddReservingItem(Def<BuildingProductItemDef>.Ref _ref)
		{
			// Only the first product added to an empty queue restarts the clock. Later products
			// queue behind it.
			if (GetItemNum() == 0) {
				m_startedAt = SingletonBehaviour<TimeProvider>.Instance.GetTime();
			}
			m_products.Add( new ProductUpgradeItemModel(_ref.Value));
		}

		/// <summary>
		/// 終了プロダクトを削除する
		/// </summary>
		public void RemoveFirstItem()
		{
			// m_startedAt is not changed when the head of the queue is removed.
			if (GetItemNum() > 0) {
				m_products.RemoveAt(0);
			}
		}

		#region 完了チェック
		/// <summary>
		/// 完了したアイテムかチェック
		/// </summary>
		public bool isCompletedItem(BuildingModel model, int index)
		{
			// The item is incomplete if the index is past the queue, or if any queued product
			// lacks its upgrade item results, not just those up to the index.
			if ( GetItemNum() <= index ) {
				return false;
			}
			if (m_products.Any(p => p.items == null)) {
				return false;
			}

			var itemStartedAt = GetStartedAt(model);
			var currentTime = SingletonBehaviour<TimeProvider>.Instance.GetTime();

			// Finish times are cumulative. With a start of 10:00 and products of 30 and 20
			// minutes, index 0 is done at 10:30 and index 1 at 10:50.
			for ( int i = 0; i <= index ; i++) {
				var item = GetItem(i);
				var res  = GetResult(i);

				if (item == null || res == null) {
					return false;
				}
				
				itemStartedAt += item.time;
				if ( currentTime < itemStartedAt ) {
					return false;
				}
			}
			
			return true; 
		}
		#endregion

		/// <summary>
		/// Gets the item number.
		/// </summary>
		/// <returns>
		/// The item number.
		/// </returns>
		public int GetItemNum()
		{
			return m_products.Count;
		}
	}

	/// <summary>
	/// つくる用のアイテム + 作成アイテム
	/// </summary>
	public class ProductUpgradeItemModel
	{
		[SerializableField("productItemId")]
		protected Def<BuildingProductItemDef>.Ref m_productItem;
		
		[SerializableField("upgradeItems")]
		protected List<UpgradeItemModel> m_items;
		
		public ProductUpgradeItemModel() { }
		
		public ProductUpgradeItemModel(BuildingProductItemDef productItem)
		{
			m_productItem = productItem.Reference;
		}
		
		public BuildingProductItemDef product { get { return m_productItem.Value; } }
		
		public List<UpgradeItemModel> items { get { return m_items; } }
	}

	#region ProductList
	
	/// <summary>
	/// 生産中アイテム入力時に使用するクラス
	/// </summary>
	public class UpgradeItemModel : ItemModel
	{
		/// <summary>
		/// Rarity defaults to 1 when it is absent from the data. Development point has no
		/// serialized field, so it is set only in code.
		/// </summary>
		[SerializableField("rarity"), Optional]
		protected XorInt m_rarity = (XorInt)1;
		protected XorInt m_developmentPoint;

		public UpgradeItemModel() { }

		public int rarity {
			get { return m_rarity; }
			set { m_rarity = (XorInt)value; }
		}

		public int developmentPoint {
			get { return m_developmentPoint; }
			set { m_developmentPoint = (XorInt)value; }
		}
	}

	#endregion

	#region ProductItemExtensions
	
	/// <summary>
	/// 生産物管理便利メソッド群
	/// </summary>
	public static class ProductItemsExtension {
		
		/// <summary>
		/// 生産中アイテムが存在する？
		/// </summary>
		public static bool HasProductItem(this BuildingModel building) {
			// Null-safe: a building with no production model counts as having nothing queued.
			return building.productItem != null 
					&& building.productItem.GetItemNum() > 0;
		}
	}

	#endregion
}
