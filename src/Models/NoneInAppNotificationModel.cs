/*
 * Notification of type NONE that is never touchable, whatever the session.
 */
namespace President.Models
{
	[SubClass(InAppNotificationType.NONE)]
	public class NoneInAppNotificationModel : InAppNotificationModel
	{
		public override bool IsTouchable(Session session)
		{
			return false;
		}
	}
}
