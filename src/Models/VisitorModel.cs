// SHELL
namespace President.Models
{
	public class VisitorModel
	{
	}
}
