// SHELL
namespace President.Models
{
	public class NoneHappeningModel : HappeningModel
	{
	}
}
