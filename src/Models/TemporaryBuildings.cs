// SHELL
namespace President.Models
{
	public class TemporaryBuildings
	{
	}
}
