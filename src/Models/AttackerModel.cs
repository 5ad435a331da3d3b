// SHELL
namespace President.Models
{
	public class AttackerModel : ModelBase
	{
	}
}
