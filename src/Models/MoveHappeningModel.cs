// SHELL
namespace President.Models
{
	public class MoveHappeningModel : HappeningModel
	{
		public class MoveHappeningStatus { }
	}
}
