/*
 * Starts a promotion that merges material buildings into a main building. The constructor records
 * the promotion definition, the material references, the rotation, the cost and the coins that can
 * be collected across all involved buildings. PrepareImpl charges the cost for a manageable user
 * and locks the main building and every material. ExecuteImpl starts the promotion and credits the
 * recorded coins. FinishImpl returns true without calling the base finish step.
 */
using System.Linq;
using System.Collections.Generic;


namespace President.Models
{
	[PresidentAction(ActionType.Building_createPromote)]
	[MultiPlayAction(false)]
	public class StartPromotionBuildingAction : BuildingAction
	{
		[SerializableField("buildings", "昇格の素材に使う他の建物")]
		protected List<Buildings.Ref> m_materials;
		[SerializableField("buildingPromotionId", "昇格に使用したDef")]
		protected Defs.BuildingPromotionDef.Ref m_promotionDef;
		[SerializableField("rotation", "ランクアップに伴いtargetにセットする回転")]
		protected bool m_rotation;
		[SerializableField("collectedCoin", "ランクアップ直前に回収したコイン数")]
		protected int m_collectedCoin;
		[SerializableField("coin", "実際に昇格に使用したコイン")]
		protected int m_coin;
		[SerializableField("point", "実際に昇格に使用したバトルポイント")]
		protected int m_point;
		[SerializableField("items", "実際に昇格に使用したアイテム")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public StartPromotionBuildingAction() {}
		public StartPromotionBuildingAction(UserModel user, PriceModel price, PromotionContext context)
			:base(context.mainBuilding)
		{
			m_items = price.items.ToList();
			m_promotionDef = context.promotion.Reference;
			m_materials = context.materials.Reference().ToList();
			m_rotation = context.rotation;
			// This is summed over every building in the context. For example, 40 on the main
			// building and 10 and 5 on the materials give 55, which ExecuteImpl adds to user.coin.
			m_collectedCoin = context.GetAllBuildings().Select(x => x.GetCollectableCoins(user)).Sum();
			// Coin and point come from the promotion definition's price, while items and gold come
			// from the price argument.
			m_coin = (int)context.promotion.price.coin;
			m_point = (int)context.promotion.price.point;
		}

		public Defs.BuildingPromotionDef promotionDef
		{
			get { return m_promotionDef.Value; }
		}

		public bool rotation
		{
			get { return m_rotation; }
		}

		public int collectedCoin
		{
			get { return m_collectedCoin; }
		}

		public int coin
		{
			get { return m_coin; }
		}

		public int point
		{
			get { return m_point; }
		}

		protected virtual int gold
		{
			get { return 0; }
		}

		public virtual PriceModel spendingPrice
		{
			get { return new PriceModel(m_coin, this.gold, m_point, m_items); }
		}

		/// <summary>
		/// Yields the main building first, then each material in stored order. The sequence is
		/// lazy, so each enumeration resolves the references again.
		/// </summary>
		public IEnumerable<BuildingModel> GetAllBuildings(UserModel user)
		{
			yield return this.GetValue(user.buildings);
			foreach(Buildings.Ref model in this.m_materials)
				yield return model.GetValue(user.buildings);
		}

		public override bool PrepareImpl(UserModel user)
		{
			if(IsManageable(user))
				user.Pay(spendingPrice);

			IEnumerable<BuildingModel> models = GetAllBuildings(user);
			foreach(var model in models)
				Lock(model);

			return true;
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			var model = this.GetValue(user.buildings);
			// The materials are resolved from the stored references against the user's current
			// buildings.
			user.buildings.PromotionStart(user, this.promotionDef, model, this.m_materials.Values(user.buildings), rotation);
			user.coin += this.m_collectedCoin;
			currentSession.SetDirty();
			return true;
		}

		public override bool FinishImpl(UserModel user)
		{
			return true;
		}
	}

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_createPromoteWithGold)]
	public class StartPromotionBuildingWithGoldAction : StartPromotionBuildingAction
	{
		[SerializableField("gold", "アイテムの代わりに消費するゴールド")]
		protected int m_gold;

		public StartPromotionBuildingWithGoldAction() : base() {}
		public StartPromotionBuildingWithGoldAction(UserModel user, PriceModel price, PromotionContext context) : base(user, price, context)
		{
			m_gold = (int)price.gold;
		}

		protected override int gold
		{
			get { return m_gold; }
		}
	}

	internal static class StartPromotionBuildingActionExtensions
	{
		public static StartPromotionBuildingAction PromoteStart(this UserModel user, PriceModel price, PromotionContext context)
		{
			// A targeting main building makes this return null before any action is built.
			if(context.mainBuilding.IsTargeting())
				return null;

			StartPromotionBuildingAction action = null;
			if((int)price.gold > 0)
				action = new StartPromotionBuildingWithGoldAction(user, price, context);
			else
				action = new StartPromotionBuildingAction(user, price, context);

			return user.Execute(action);
		}
	}
}
