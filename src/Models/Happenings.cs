// SHELL
namespace President.Models
{
	public class Happenings : CollectionManager<HappeningModel>
	{
	}
}
