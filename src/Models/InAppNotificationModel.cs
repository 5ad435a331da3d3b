// SHELL
namespace President.Models
{
	public class InAppNotificationModel
	{
	}
}
