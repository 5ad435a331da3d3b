// SHELL
namespace President.Models
{
	public class BirthModel
	{
	}
}
