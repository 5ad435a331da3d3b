using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The fishings under way in a city.
	/// </summary>
	public class Fishings : ModelList<FishingModel>
	{
		/// <summary>
		/// The fishing under way at the building; null when there is none.
		/// </summary>
		public FishingModel Get(BuildingModel building)
		{
			return building == null ? null : m_items.FirstOrDefault(x => x.building == building.def);
		}

		public void Add(FishingModel fishing)
		{
			m_items.Add(fishing);
		}

		public void Remove(FishingModel fishing)
		{
			m_items.Remove(fishing);
		}
	}
}
