// SHELL
namespace President.Models
{
	public class BuildingHappeningModel : HappeningModel
	{
	}
}
