/*
 * Clears an obstacle like ReleaseObjectAction, but gold covers any delete items the user lacks.
 * The obstacle is damaged and the DAMAGE event is emitted before payment. All of this happens only
 * for a manageable user.
 */
using System.Collections.Generic;


namespace President.Models
{
	[PresidentAction(ActionType.BuildingObject_releaseObjectWithGold)]
	public class ReleaseObjectWithGoldAction : BasicAction<BuildingModel>
	{
		[SerializableField("areaBuildingObjectId")]
		protected int id;
		[SerializableField("buildingDeleteItemId")]
		protected Defs.BuildingDeleteItemDef.Ref deleteItemId;
		[SerializableField("gold")]
		protected int gold;

		public ReleaseObjectWithGoldAction()
		{}

		public ReleaseObjectWithGoldAction(BuildingModel building, Def<Defs.BuildingDeleteItemDef>.Ref deleteItem, int goldPrice)
			: base(building)
		{
			id = ((BlankBuildingModel)building).id;
			deleteItemId = deleteItem;
			// The caller fixes the gold amount, and it is not recomputed at execution.
			gold = goldPrice;
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = this.GetValue(user.buildings);

			if(IsManageable(user))
			{
				building.DamageToObstacle(deleteItemId.Value.damage);
				user.buildings.Emit(Buildings.EventType.DAMAGE, building);
				
				PriceModel price = new PriceModel(0, 0, 0, new List<ItemModel>(){new ItemModel(deleteItemId.Value.item, deleteItemId.Value.count)});
				// Only the items the user actually holds are charged. If the item cost is 3 and
				// GetInsufficientPrice reports 2 missing, realPrice keeps 1 item and then gains
				// the stored gold.
				PriceModel insufficientPrice = user.GetInsufficientPrice(price);
				PriceModel realPrice = price.Sub(insufficientPrice);
				realPrice = realPrice.AddGold(gold);
				user.Pay(realPrice);
			}
			
			self.SetDirty();
			return true;
		}
	}
	
	internal static class ReleaseObjectWithGoldActionExtensions
	{
		public static ReleaseObjectWithGoldAction ReleaseWithGold(this IHasUserExecutor user, BuildingModel building, Def<Defs.BuildingDeleteItemDef>.Ref deleteItem, int goldPrice)
		{
			return user.Execute(new ReleaseObjectWithGoldAction(building, deleteItem, goldPrice));
		}
	}
}
