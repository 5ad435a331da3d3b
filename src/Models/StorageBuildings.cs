// SHELL
namespace President.Models
{
	public class StorageBuildings : CollectionManager<StorageBuildingModel>
	{
	}
}
