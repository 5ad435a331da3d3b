// SHELL
namespace President.Models
{
	public class FishingModel
	{
	}
}
