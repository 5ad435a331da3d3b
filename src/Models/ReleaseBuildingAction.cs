/*
 * Turns a blank building slot, found by its area object id, into a building owned by the user. The
 * new model is created with this action's hash and registered through BelongUserBuilding.
 */
using System.Linq;


namespace President.Models
{
	[PresidentAction(ActionType.BuildingObject_releaseBuilding)]
	[MultiPlayAction(false)]
	public class ReleaseBuildingAction : ModelGeneratingAction<BuildingModel>
	{
		[SerializableField("areaBuildingObjectId")]
		private int id;
		
		public ReleaseBuildingAction()
		{}
		
		public ReleaseBuildingAction(int releaseid)
		{
			id = releaseid;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			// Only BlankBuildingModel entries are searched, and the first one whose id matches is
			// used.
			var building = user.buildings.Where(x => x is BlankBuildingModel).Select(x => x as BlankBuildingModel).Where(x => x.id == id).FirstOrDefault();
			BuildingModel bbm = building.BelongsToUser(hash, user);
			user.buildings.BelongUserBuilding(building, bbm);
			self.SetDirty();
			return true;
		}
	}
	
	internal static class ReleaseBuildingActionExtensions
	{
		public static ReleaseBuildingAction Belong(this IHasUserExecutor user, int releaseId)
		{
			return user.Execute(new ReleaseBuildingAction(releaseId));
		}
	}
}
