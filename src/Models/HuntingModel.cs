// SHELL
namespace President.Models
{
	public class HuntingModel
	{
	}
}
