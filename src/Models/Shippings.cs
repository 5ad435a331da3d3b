// SHELL
namespace President.Models
{
	public class Shippings
	{
	}
}
