// SHELL
namespace President.Models
{
	public class Items
	{
		public Items(UserModel u) {}
	}
}
