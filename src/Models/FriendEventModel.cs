// SHELL
namespace President.Models
{
	public class FriendEventModel
	{
	}
}
