/*
 * Takes one building of a parameter out of storage. It adds a completed BuildingModel, at the
 * stored position and rotation, to the user's buildings and then tells each deck tracker which
 * building was placed. The created building is exposed through model.
 */
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Places a building from the user's storage on the field. The placed building is complete
	/// and takes this action's hash.
	/// </summary>
	[PresidentAction(ActionType.StorageBuilding_remove)]
	[MultiPlayAction(false)]
	public class StorageBuildingRemoveAction : ModelGeneratingAction<BuildingModel>
	{
		[SerializableField("buildingParameterId", "在庫から出す建物")]
		protected Def<BuildingParameterDef>.Ref m_param;
		[SerializableField("x")]
		protected int m_x;
		[SerializableField("y")]
		protected int m_y;
		[SerializableField("rotation")]
		protected bool m_rotation;

		public StorageBuildingRemoveAction() : base() {}
		public StorageBuildingRemoveAction(Def<BuildingParameterDef>.Ref param, int x, int y, bool rotation)
			: base()
		{
			m_param = param;
			m_x = x;
			m_y = y;
			m_rotation = rotation;
		}

		public BuildingModel model { get; private set; }

		public override bool ExecuteImpl(UserModel user)
		{
			var param = m_param.Value;
			// The new building is given the action's hash, so repeated runs create the same
			// building identity.
			model = new BuildingModel(param, m_x, m_y, m_rotation, hash, user);
			model.completed = true;
			// Exactly one stored building is used per action.
			user.storageBuildings.Remove(param, 1);
			user.buildings.Add(model);

			// Captured in a local so the tracker callback receives this building even if model is
			// reassigned later.
			var placed = model;
			ManipulateDeck(() => {
				foreach(var tracker in currentSession.trackers) {
					tracker.RemoveFromStorage(param, placed);
				}
			});
			currentSession.SetDirty();
			return true;
		}
	}
}
