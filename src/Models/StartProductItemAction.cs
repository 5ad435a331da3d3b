/*
 * Actions that start selectable production at a building, paid either with the item's price or
 * with a price given by the caller. PrepareImpl builds the product model on first use, charges the
 * price when the user is manageable, then defers to the base preparation. ExecuteImpl starts
 * production when the session's own user is the executor and marks the UI and the user dirty. The
 * gold form only swaps the price source.
 */
using President.Models.Defs;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Product_create)]
	public class StartProductItemAction : BuildingAction
	{
		[SerializableField("buildingProductItemId")]
		protected Def<BuildingProductItemDef>.Ref m_Item;
		/// <summary>
		/// This field is not serialized and is created in PrepareImpl; the base price getter reads
		/// it, so price must not be read before PrepareImpl.
		/// </summary>
		ProductItemModel product;
		public StartProductItemAction()
		{
		}
		
		public StartProductItemAction(BuildingModel building, BuildingProductItemDef itemId)
			: base(building)
		{
			m_Item = new Def<BuildingProductItemDef>.Ref(itemId.id);
		}
		
		protected virtual PriceModel price
		{
			// The price is taken from the first item of the product model.
			get { return product.GetItem(0).price; }
		}
		
		public override bool PrepareImpl(UserModel context)
		{
			if (product == null)
			{
				product = new ProductItemModel(m_Item.Value);
			}
			// Payment happens during preparation, before execution, and only for manageable users.
			if (IsManageable(context))
			{
				context.Pay(price);
			}
			return base.PrepareImpl(context);
		}
		
		protected override bool DontManipulateVersionInTeam()
		{
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			
			if(self.id == user.id)
			{
				using (user.buildings.Modify(building, true))
				{
					building.StartProduct(user, m_Item);
				}
			}

			GameUI.Instance.viewModel.SetDirty();
			user.SetDirty();

			return true;
		}
	}
	
	[DontBuffer]
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Product_createWithGold)]
	public class StartProductItemWithGoldAction : StartProductItemAction
	{
		[SerializableField("gold", "アイテムの代わりに消費するゴールド")]
		protected int m_gold;
		
		/// <summary>
		/// Only m_gold is serialized; m_price is set only by the parameterized constructor, so with
		/// the parameterless one price returns null.
		/// </summary>
		PriceModel m_price;
		
		public StartProductItemWithGoldAction()
		{
		}
		
		public StartProductItemWithGoldAction(PriceModel price, BuildingModel building, BuildingProductItemDef itemId)
			: base(building, itemId)
		{
			m_price = price;
			m_gold = (int)price.gold;
		}
		
		protected int gold
		{
			get
			{
				return m_gold;
			}
		}
		
		protected override PriceModel price
		{
			get
			{
				return m_price;
			}
		}
	}
	
	internal static class StartProductItemActionExtensions
	{
		public static StartProductItemAction ProduceStart(
			this IHasUserExecutor user, BuildingModel model, BuildingProductItemDef productItem)
		{
			var action = new StartProductItemAction(model, productItem);
			return user.Execute(action);
		}
		
		public static StartProductItemWithGoldAction ProduceStartWithGold(
			this IHasUserExecutor user, PriceModel price, BuildingModel model, BuildingProductItemDef productItem)
		{
			var action = new StartProductItemWithGoldAction(price, model, productItem);
			return user.Execute(action);
		}
	}
}
