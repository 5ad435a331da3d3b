// SHELL
namespace President.Models
{
	public class Presents
	{
	}
}
