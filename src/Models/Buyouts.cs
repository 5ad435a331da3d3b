// SHELL
namespace President.Models
{
	public class Buyouts : CollectionManager<BuyoutBuildingModel>
	{
	}
}
