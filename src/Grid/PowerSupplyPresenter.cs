using President.Models;

namespace President.Grid
{
	/// <summary>Tells whether a building lacks the electricity or water it needs.</summary>
	public class PowerSupplyPresenter : BuildingHandler
	{
		/// <summary>The building is complete and misses electricity or water it requires.</summary>
		public bool IsAlert()
		{
			var model = building.buildingModel;
			if (model == null || !model.completed) return false;
			return (model.RequireElectricity() && !model.powerSupplied)
				|| (model.RequireWater() && !model.waterSupplied);
		}

		protected override void OnReleaseImpl()
		{
		}
	}
}
