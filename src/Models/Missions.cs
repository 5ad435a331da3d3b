// SHELL
namespace President.Models
{
	public class Missions : CollectionManager<MissionModel>
	{
		public Missions() {}
		public Missions(bool b) {}
	}
}
