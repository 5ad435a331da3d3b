namespace President.Models
{
	/// <summary>
	/// Takes a building off the field into the user's storage.
	/// </summary>
	[PresidentAction(ActionType.StorageBuilding_add)]
	[MultiPlayAction(false)]
	public class StorageBuildingAddAction : BuildingAction
	{
		public StorageBuildingAddAction() : base() {}
		public StorageBuildingAddAction(BuildingModel building)
			: base(building)
		{}

		public override bool PrepareImpl(UserModel user)
		{
			Lock(GetValue(user.buildings));
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			MoveToStorage(user, building);
			ManipulateDeck(() => {
				foreach(var tracker in currentSession.trackers) {
					tracker.MoveToStorage(building);
				}
			});
			currentSession.SetDirty();
			return true;
		}

		/// <summary>
		/// The building leaves the field and one of its kind and level goes into storage.
		/// </summary>
		internal static void MoveToStorage(UserModel user, BuildingModel building)
		{
			building.Delete();
			user.buildings.Remove(building);
			user.storageBuildings.Add(building.buildingParam, 1);
		}
	}

	internal static class StorageBuildingAddActionExtensions
	{
		public static StorageBuildingAddAction Store(this IHasUserExecutor user, BuildingModel model)
		{
			return user.Execute(new StorageBuildingAddAction(model));
		}
	}
}
