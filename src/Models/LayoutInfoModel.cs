// SHELL
namespace President.Models
{
	public class LayoutInfoModel
	{
	}
}
