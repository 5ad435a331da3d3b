/*
 * Builds the layout update request, which carries a list of LayoutBuildingModel entries and a
 * people count, each field tagged with its serialized key. A LayoutBuildingModel can be filled
 * from a BuildingModel, copying its reference, definition reference, level, position and rotation
 * at construction time, so later changes to the building do not show in the entry.
 */
using System.Collections.Generic;
using President.Networking;
using President.Models.Apis.Responses;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// 配置の更新
	/// </summary>
	[EntryPoint("/user-layout/update")]
	public class LayoutUpdate : Api<LayoutUpdateModel>
	{
		[SerializableField("buildingList")]
		private List<LayoutBuildingModel> m_buildingList;

		[SerializableField("people")]
		private XorInt m_people;

		public List<LayoutBuildingModel> buildingList { get { return m_buildingList; } set { m_buildingList = value; } }
		/// <summary>
		/// people is held as XorInt, which converts implicitly both to and from int, so callers
		/// only ever see plain ints.
		/// </summary>
		public int people { get { return m_people; } set { m_people = value; } }
	}

	public class LayoutBuildingModel
	{
		[SerializableField("hash")]
		private CollectionManager<BuildingModel>.Ref m_building;
		[SerializableField("buildingId")]
		private Def<BuildingDef>.Ref m_def;
		[SerializableField("level")]
		private int m_level;
		[SerializableField("x")]
		private int m_x;
		[SerializableField("y")]
		private int m_y;
		[SerializableField("rotation")]
		private bool m_rotation;

		/// <summary>
		/// Leaves every field at its default, for the serializer or for filling through the
		/// setters.
		/// </summary>
		public LayoutBuildingModel() { }

		/// <summary>
		/// model must not be null, because its def, level, position and rotation are read.
		/// </summary>
		public LayoutBuildingModel(BuildingModel model) {
			m_building = new CollectionManager<BuildingModel>.Ref(model);
			m_def = model.def.Reference;
			m_level = model.level;
			m_x = model.x;
			m_y = model.y;
			m_rotation = model.rotation;
		}

		public CollectionManager<BuildingModel>.Ref building { get { return m_building; } set { m_building = value; } }
		public Def<BuildingDef>.Ref def { get { return m_def; } set { m_def = value; } }
		public int level { get { return m_level; } set { m_level = value; } }
		public int x { get { return m_x; } set { m_x = value; } }
		public int y { get { return m_y; } set { m_y = value; } }
		public bool rotation { get { return m_rotation; } set { m_rotation = value; } }

		public override string ToString()
		{
			// Produces hash:defId:defName/level:xXy:rotation, for example
			// "ab12:3:House/2:4x5:False" for level 2 at (4,5) without rotation.
			return string.Format("{0}:{1}:{2}/{3}:{4}x{5}:{6}", building.hash, def.id, def.Value.name, level, x, y, rotation);
		}
	}
}
