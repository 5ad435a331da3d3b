// SHELL
namespace President.Models
{
	public class Minings
	{
	}
}
