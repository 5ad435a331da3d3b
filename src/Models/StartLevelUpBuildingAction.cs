/*
 * Starts levelling a building up to its next parameter definition. The constructor fixes the cost:
 * coin and point come from the next level's levelUpPrice, and items (plus gold, in the gold
 * subclass) come from the price passed in. It also records the coins that can be collected just
 * before the level-up. PrepareImpl charges that cost for a manageable user and always returns
 * true. ExecuteImpl starts the level-up inside a Modify scope on the buildings collection.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;


namespace President.Models
{
	[PresidentAction(ActionType.Building_createLevelUp)]
	[MultiPlayAction(false)]
	public class StartLevelUpBuildingAction : BuildingAction
	{
		[SerializableField("coin", "実際に昇格に使用したコイン")]
		protected int m_coin;
		[SerializableField("point", "実際に昇格に使用したバトルポイント")]
		protected int m_point;
		[SerializableField("collectedCoin", "ランクアップ直前に回収したコイン数")]
		protected int m_collectedCoin;
		[SerializableField("items", "実際に昇格に使用したアイテム")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public StartLevelUpBuildingAction() {}
		public StartLevelUpBuildingAction(UserModel user, PriceModel price, BuildingModel building, BuildingParameterDef nextDef)
			:base(building)
		{
			m_coin = (int)nextDef.levelUpPrice.coin;
			m_point = (int)nextDef.levelUpPrice.point;
			m_items = price.items.ToList();
			// This snapshot is taken at construction and exposed through collectedCoin. Nothing
			// here adds it to the user's coins.
			m_collectedCoin = building.GetCollectableCoins(user);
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

		public int collectedCoin
		{
			get { return m_collectedCoin; }
		}

		public PriceModel spendingPrice
		{
			get { return new PriceModel(m_coin, this.gold, m_point, m_items); }
		}
		
		public override bool PrepareImpl(UserModel user)
		{
			if(IsManageable(user))
				user.Pay(spendingPrice);
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			// The using block disposes the Modify handle right after LevelUpStart.
			using(user.buildings.Modify(building))
			{
				building.LevelUpStart(user);
			}
			return true;
		}
	}

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_createLevelUpWithGold)]
	public class StartLevelUpBuildingWithGoldAction : StartLevelUpBuildingAction
	{
		[SerializableField("gold", "アイテムの代わりに消費するゴールド")]
		protected int m_gold;

		public StartLevelUpBuildingWithGoldAction() : base() {}
		public StartLevelUpBuildingWithGoldAction(UserModel user, PriceModel price, BuildingModel building, BuildingParameterDef nextDef)
			: base(user, price, building, nextDef) 
		{
			m_gold = (int)price.gold;
		}

		protected override int gold
		{
			get { return m_gold; }
		}
	}
	
	internal static class StartLevelUpBuildingActionExtensions
	{
		public static StartLevelUpBuildingAction LevelUpStart(this UserModel user, PriceModel price, BuildingModel building)
		{
			// If the building is already targeting, the method returns null and no action is
			// executed.
			if(building.IsTargeting())
				return null;
			
			StartLevelUpBuildingAction action = null;
			
			// Gold is compared after an int cast, so the gold variant is chosen only for 1 or more
			// whole gold.
			if((int)price.gold > 0)
				action = new StartLevelUpBuildingWithGoldAction(user, price, building, building.buildingParam.GetNext());
			else
				action = new StartLevelUpBuildingAction(user, price, building, building.buildingParam.GetNext());

			return user.Execute(action);
		}
	}
}
