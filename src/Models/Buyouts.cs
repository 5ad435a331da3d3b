using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The buyouts under way in a match: which building is being bought out and by whom.
	/// </summary>
	public class Buyouts : CollectionManager<BuyoutBuildingModel>
	{
		/// <summary>
		/// The last buyout started on the building that is not over; null when there is none.
		/// </summary>
		public BuyoutBuildingModel GetLatestBuyoutModel(BuildingModel target)
		{
			if (target == null) return null;
			return this.Where(x => !x.isFinish && x.targetHash != null && x.targetHash.hash == target.hash)
				.OrderBy(x => x.startedAt)
				.LastOrDefault();
		}

		/// <summary>
		/// Someone is buying the building out.
		/// </summary>
		public bool IsTargeting(BuildingModel target)
		{
			return GetLatestBuyoutModel(target) != null;
		}

		/// <summary>
		/// The branch is buying out a building.
		/// </summary>
		public bool IsBuyouting(BuildingModel branch)
		{
			return branch != null && this.Any(x => !x.isFinish && x.IsOwned(branch));
		}
	}
}
