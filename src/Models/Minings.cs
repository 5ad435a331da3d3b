using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The excavation sites of a city, one per kind of mining building.
	/// </summary>
	public class Minings : ModelList<MiningModel>
	{
		public MiningModel Get(MiningDef def)
		{
			return def == null ? null : m_items.FirstOrDefault(x => x.def == def);
		}

		public MiningModel GetFromBuildingModel(BuildingModel building)
		{
			return building == null ? null : Get(MiningDef.Get(building.def));
		}
	}
}
