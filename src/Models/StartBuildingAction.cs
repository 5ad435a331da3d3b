/*
 * Places a new building bought from the store. The factory picks StartBuildingWithGoldAction when
 * the price includes gold. PrepareImpl checks and charges the price unless the purchase is free.
 * ExecuteImpl creates the building at the stored position and rotation and adds it to the user's
 * buildings, and it finishes at once any building that completes automatically. IsBuyable reports
 * only whether a per-building purchase limit is used up.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	[PresidentAction(ActionType.Building_create)]
	[DontBuffer]
	[MultiPlayAction(true)]
	public class StartBuildingAction : ModelGeneratingAction<BuildingModel>
	{
		[SerializableField("storeBuildingId")]
		protected Defs.StoreBuildingDef.Ref m_store;
		[SerializableField("x")]
		protected int x;
		[SerializableField("y")]
		protected int y;
		[SerializableField("rotation")]
		protected bool rotate;
		/// <summary>
		/// This field has no SerializableField, so only instances made by the full constructor
		/// carry it. A default-constructed action holds false.
		/// </summary>
		protected bool m_freeBuy;
		[SerializableField("items", "実際に購入に使用したアイテム")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public StartBuildingAction() : base() {}
		public StartBuildingAction(PriceModel price, Defs.StoreBuildingDef store, int x, int y, bool rotate, bool freeBuy)
			: base()
		{
			m_items = price.items.ToList();
			m_store = store.Reference;
			this.x = x;
			this.y = y;
			this.rotate = rotate;
			m_freeBuy = freeBuy;
		}

		private Defs.StoreBuildingDef store
		{
			get { return m_store.Value; }
		}
		private Defs.BuildingDef building
		{
			get { return store.building; }
		}

		protected virtual int gold { get { return 0; } }
		
		public BuildingModel model {get; private set;}

		public PriceModel GetSpendingPrice(UserModel user)
		{
			// Coin and point come from the store's current price for this user. Gold comes from
			// the virtual gold property, which is 0 here and the stored amount in the gold
			// subclass. Items come from those recorded at construction.
			PriceModel price = store.GetPrice(user);
			return new PriceModel((int)price.coin, gold, (int)price.point, m_items);
		}
		
		public void ChangeCompleteTime(float multiplier)
		{
		}
		
		public override bool PrepareImpl(UserModel user)
		{
			if(IsManageable(user) && !m_freeBuy)
			{
				// If the price can't be paid, the prepare step fails before anything is charged.
				if(!user.IsPayable(GetSpendingPrice(user)))
					return false;
				
				user.Pay(GetSpendingPrice(user));
			}
			return true;
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			this.model = new BuildingModel(store.building.defaultParam, x, y, rotate, hash, user);
			
			if(IsManageable(user))
			{
				this.model.speed = 1;
			}
			
			user.buildings.Add(model);
			
			// FinishBuildingAction runs inline. It shares this action's self, its ExecuteImpl is
			// called directly instead of through Execute, and its version is then restored.
			if(store.building.GetTemporary().CanCompleteAutomatically())
			{
				var action = new FinishBuildingAction(this.model);
				action.self = this.self;
				action.ExecuteImpl(user);
				action.RestoreVersion();
			}
			
			currentSession.SetDirty();
			return true;
		}
	}

	[MultiPlayAction(true)]
	[DontBuffer]
	[PresidentAction(ActionType.Building_createWithGold)]
	public class StartBuildingWithGoldAction : StartBuildingAction
	{
		[SerializableField("gold", "アイテムの代わりに消費するゴールド")]
		protected int m_gold;

		public StartBuildingWithGoldAction() : base() {}
		public StartBuildingWithGoldAction(PriceModel price, Defs.StoreBuildingDef store, int x, int y, bool rotate, bool freeBuy)
			: base(price, store, x, y, rotate, freeBuy)
		{
			m_gold = (int)price.gold;
		}

		protected override int gold
		{
			get { return m_gold; }
		}
	}

	internal static class StartBuildingActionExtensions
	{
		public static PresidentAction Build(this IHasUserExecutor user, PriceModel price, Defs.StoreBuildingDef store, int x, int y, bool rotate, bool freeBuy = false)
		{
			PresidentAction action = null;
			if((int)price.gold > 0)
				action = new StartBuildingWithGoldAction(price, store, x, y, rotate, freeBuy);
			else
				action = new StartBuildingAction(price, store, x, y, rotate, freeBuy);

			return user.Execute(action);
		}

		public static CheckBuyableResult IsBuyable(this UserModel user, IBuildingStoreItem store)
		{
			// With no limit the result is always Succeeded. With a limit and 0 purchases left, it
			// is FailedByLimit.
			if(user.HasBuyableLimit(store.building, Session.current))
			{
				int buyNum = user.GetBuyableNum(store.building, Session.current);
				if(buyNum <= 0) return CheckBuyableResult.FailedByLimit;
			}
			return CheckBuyableResult.Succeeded;
		}
	}
}
