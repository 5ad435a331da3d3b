// SHELL
namespace President.Models
{
	public class BuildingSaveDataModel
	{
	}
}
