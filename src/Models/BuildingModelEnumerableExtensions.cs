using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public static class BuildingModelEnumerableExtensions
	{
		/// <summary>
		/// The finished buildings.
		/// </summary>
		public static IEnumerable<BuildingModel> Completed(this IEnumerable<BuildingModel> buildings)
		{
			return buildings.Where(x => x != null && x.completed);
		}

		/// <summary>
		/// The buildings that are finished and working.
		/// </summary>
		public static IEnumerable<BuildingModel> Available(this IEnumerable<BuildingModel> buildings)
		{
			return buildings.Where(x => x != null && x.available);
		}
	}
}
