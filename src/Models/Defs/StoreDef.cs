/*
 * Base for items sold in the store, holding the fields shared by store entries: category, required
 * level and VIP level, coin, point and gold prices, and a sale window. Subclasses read these
 * fields in their own Deserialize and supply name, icon and, where needed, items and GetPrice. The
 * extension methods filter entries to those a user can buy by combining the level requirement with
 * whether the user can pay the price from GetPrice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
	/// <summary>
	/// 店で売られる商品定義
	/// </summary>
	public abstract class StoreDef<T> : Def<T>, IStoreItem, IStoreDef where T : Def
	{
		[SerializableField("storeCategoryId")] protected Def<StoreCategoryDef>.Ref m_category;
		[SerializableField("levelId")] protected Def<LevelDef>.Ref m_requiredLevel;
		[SerializableField("vipLevelId")] protected Def<VipLevelDef>.Ref m_requiredVipLevel;
		[SerializableField("coin", "初期価格")] protected XorInt m_coin;
		[SerializableField("point")] protected XorInt m_point;
		[TemporaryOptional][SerializableField("gold")] protected XorInt m_gold;
		public abstract string name { get; }
		public abstract SpriteRepresentation icon { get; }
		
		/// <summary>
		/// These defaults leave the sale window open on both sides when the keys are absent.
		/// </summary>
		[SerializableField("startAt")][Optional] protected DateTime m_startAt = DateTime.MinValue;
		/// <summary>
		/// An endAt stored as Unix time 0 is also read back as DateTime.MaxValue by the endAt
		/// property.
		/// </summary>
		[SerializableField("endAt")][Optional] protected DateTime m_endAt = DateTime.MaxValue;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StoreDef()
		{
		}

		public StoreDef(Def<StoreCategoryDef>.Ref category, Def<LevelDef>.Ref level, int coin, int point, int gold)
		{
			m_category = category;
			m_requiredLevel = level;
			m_coin = coin;
			m_point = point;
			m_gold = gold;
		}

		/// <summary>
		/// アイテムが設定されていない場合、こちらが使われるフォールバック
		/// </summary>
		static readonly List<ItemModel> s_emptyItem = new List<ItemModel>();

		/// <summary>
		/// カテゴリ
		/// </summary>
		public StoreCategoryDef category { get { return m_category.Value; } }
		/// <summary>
		/// 購入可能になるレベル
		/// </summary>
		public LevelDef requiredLevel { get { return m_requiredLevel.SafeValue; } }
		public VipLevelDef requiredVipLevel { get { return m_requiredVipLevel.SafeValue; } }
		/// <summary>
		/// 販売開始日時
		/// </summary>
		public DateTime startAt { get { return m_startAt; } }
		/// <summary>
		/// 販売終了日時
		/// </summary>
		public DateTime endAt { get { return m_endAt == DateTimeUtil.FromUnixTimeStamp (0) ? DateTime.MaxValue : m_endAt; } }
		/// <summary>
		/// アイテム
		/// </summary>
		public virtual List<ItemModel> items { get { return s_emptyItem; } }
		
		/// <summary>
		/// 時短購入を考慮した価格を取得する
		/// </summary>
		/// <param name="user">ユーザー</param>
		/// <returns>時短購入を考慮した価格</returns>
		public virtual PriceModel GetPrice (UserModel user)
		{
			// The base price ignores the user. StoreBuildingDef overrides this method, but
			// GetRawPrice is not virtual and always uses the stored coin value.
			return new PriceModel(m_coin, m_gold, m_point, items);
		}
		/// <summary>
		/// 時短購入を無視した素の価格を取得する
		/// </summary>
		/// <returns>素の価格</returns>
		public PriceModel GetRawPrice ()
		{
			return new PriceModel (m_coin, m_gold, m_point, items);
		}

		/// <summary>
		/// バリデート
		/// </summary>
		public override void Validate()
		{
			base.Validate();
		}

		/// <summary>
		/// This explicit interface member exposes the id inherited from Def.
		/// </summary>
		int IStoreDef.id {
			get {
				return this.id;
			}
		}
	}

	public static class StoreDefExtensions
	{
		public static IEnumerable<T> Buyables<T> (this IEnumerable<T> source, UserModel user) where T : StoreDef<T>
		{
			return source.Where (x => x.IsStoreBuyable(user));
		}

		public static bool IsStoreBuyable<T> (this T x, UserModel user) where T : StoreDef<T>
		{
			// The required level's value is compared with the level of the user's team. The price
			// checked is the user-specific one from GetPrice, so for building entries it grows
			// with the copies already owned.
			return x.requiredLevel.value <= user.GetTeam().level.ToLevel().value
						    && user.IsPayable (x.GetPrice(user));
		}
	}
}
