// SHELL
namespace President.Models
{
	public class FriendMessageModel
	{
	}
}
