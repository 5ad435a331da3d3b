// SHELL
namespace President.Models
{
	public class HappeningReservedModel
	{
	}
}
