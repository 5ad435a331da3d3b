// SHELL
namespace President.Models
{
	public class Deck
	{
	}
}
