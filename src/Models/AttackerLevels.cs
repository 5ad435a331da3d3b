// SHELL
namespace President.Models
{
	public class AttackerLevels
	{
	}
}
