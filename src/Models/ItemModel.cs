// SHELL
namespace President.Models
{
	public class ItemModel
	{
	}
}
