using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// Starts the production of a good at the building it sits on.
	/// </summary>
	public class ProduceController : BuildingHandler
	{
		public void StartProduce(BuildingProductItemDef product)
		{
			building.ProduceStart(product);
		}

		protected override void OnReleaseImpl()
		{
		}
	}
}
