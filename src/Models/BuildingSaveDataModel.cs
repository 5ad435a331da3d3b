/*
 * Serialized record of one placed building. It is filled from a BuildingModel and read back
 * through get-only properties; only the building reference can be replaced afterwards.
 */
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// One building of a saved layout: which building it was, its parameter and where it stood.
	/// </summary>
	public class BuildingSaveDataModel
	{
		/// <summary>
		/// Optional in the saved data, so a record may carry only the parameter and the position.
		/// </summary>
		[SerializableField("hash"), Optional]
		protected CollectionManager<BuildingModel>.Ref m_building;

		[SerializableField("buildingParamId")]
		protected Def<BuildingParameterDef>.Ref m_param;

		[SerializableField("x")]
		protected int m_x;

		[SerializableField("y")]
		protected int m_y;

		/// <summary>
		/// Optional; a record that lacks it keeps the bool default, false.
		/// </summary>
		[SerializableField("rotate"), Optional]
		protected bool m_rotate;

		public BuildingSaveDataModel()
		{
		}

		public BuildingSaveDataModel(BuildingModel building)
		{
			m_building = building.Reference();
			m_param = building.buildingParam.Reference;
			m_x = building.x;
			m_y = building.y;
			m_rotate = building.rotation;
		}

		public CollectionManager<BuildingModel>.Ref building
		{
			get { return m_building; }
			// This is the only setter. The reference can be reassigned after the record is built,
			// while the parameter and position stay as first set.
			set { m_building = value; }
		}

		public Def<BuildingParameterDef>.Ref param
		{
			get { return m_param; }
		}

		public int x
		{
			get { return m_x; }
		}

		public int y
		{
			get { return m_y; }
		}

		public bool rotate
		{
			get { return m_rotate; }
		}
	}
}
