// SHELL
namespace President.Models
{
	public class Events
	{
	}
}
