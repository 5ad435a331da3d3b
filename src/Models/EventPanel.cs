// SHELL
namespace President.Models
{
	public class EventPanel
	{
	}
}
