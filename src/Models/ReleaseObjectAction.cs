/*
 * Clears an obstacle on a blank building slot by spending a delete item. For a manageable user,
 * the obstacle takes the item's damage, the item count is removed from the inventory and a DAMAGE
 * event is emitted. The user is marked dirty in every case.
 */
namespace President.Models
{
	[PresidentAction(ActionType.BuildingObject_releaseObject)]
	public class ReleaseObjectAction : BasicAction<BuildingModel>
	{
		[SerializableField("areaBuildingObjectId")]
		protected int id;
		[SerializableField("buildingDeleteItemId")]
		protected Defs.BuildingDeleteItemDef.Ref deleteItemId;

		public ReleaseObjectAction()
		{}

		public ReleaseObjectAction(BuildingModel building, Def<Defs.BuildingDeleteItemDef>.Ref deleteItem)
			: base(building)
		{
			// The building must be a BlankBuildingModel, because this cast throws otherwise.
			id = ((BlankBuildingModel)building).id;
			deleteItemId = deleteItem;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuildingModel building = this.GetValue(user.buildings);
			
			if(IsManageable(user))
			{
				building.DamageToObstacle(deleteItemId.Value.damage);
				user.items.Sub(deleteItemId.Value.item, (uint)deleteItemId.Value.count);
				user.buildings.Emit(Buildings.EventType.DAMAGE, building);
			}
			
			self.SetDirty();

			return true;
		}
	}

	internal static class ReleaseObjectActionExtensions
	{
		public static ReleaseObjectAction Release(this IHasUserExecutor user, BuildingModel building, Def<Defs.BuildingDeleteItemDef>.Ref deleteItem)
		{
			return user.Execute(new ReleaseObjectAction(building, deleteItem));
		}
	}
}
