// SHELL
namespace President.Models
{
	public class EditSaveDataModel
	{
	}
}
