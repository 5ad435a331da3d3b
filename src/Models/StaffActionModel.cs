/*
 * Pairs a staff action type with a reference to the building it targets; both expose getters only.
 */
namespace President.Models
{
	public class StaffActionModel
	{
		/// <summary>
		/// Leaves both fields at their default values.
		/// </summary>
		public StaffActionModel()
		{
		}
		public StaffActionModel( StaffActionType type , CollectionManager<BuildingModel>.Ref building )
		{
			m_type = type;
			m_building = building;
		}

		[SerializableField( "userStaffActionType" )]
		private StaffActionType m_type;
		public StaffActionType type {
			get { return m_type; }
		}

		[SerializableField( "userBuildingRankHash" )]
		private CollectionManager<BuildingModel>.Ref m_building;
		public CollectionManager<BuildingModel>.Ref building {
			get { return m_building; }
		}
	}
}
