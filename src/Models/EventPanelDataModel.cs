// SHELL
namespace President.Models
{
	public class EventPanelDataModel
	{
	}
}
