// SHELL
namespace President.Models
{
	public class Attackers : CollectionManager<AttackerModel>
	{
		public enum EventType { CREATE, BREAK_BUILDING }
	}
}
