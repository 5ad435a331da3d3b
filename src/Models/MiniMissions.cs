// SHELL
namespace President.Models
{
	public class MiniMissions : CollectionManager<MiniMissionModel>
	{
	}
}
