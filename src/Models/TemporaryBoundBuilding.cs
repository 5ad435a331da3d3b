using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A parameter row seen as a building that is not placed anywhere, so that the building
	/// getters work for the store and the level-up previews.
	/// </summary>
	public class TemporaryBoundBuilding : IHasBuildingParameter, IHasBuildingDef
	{
		private readonly BuildingParameterDef m_param;

		/// <summary>
		/// The building at its first level.
		/// </summary>
		public TemporaryBoundBuilding(BuildingDef building)
			: this(building.defaultParam)
		{
		}

		public TemporaryBoundBuilding(BuildingParameterDef param)
		{
			m_param = param;
		}

		public BuildingParameterDef buildingParam { get { return m_param; } }

		public BuildingDef def { get { return m_param.building; } }
	}
}
