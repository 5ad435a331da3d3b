// SHELL
namespace President.Models
{
	public class HappeningModel : ModelBase
	{
		public class FriendReward { }
	}
}
