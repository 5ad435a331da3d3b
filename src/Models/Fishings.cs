// SHELL
namespace President.Models
{
	public class Fishings
	{
	}
}
