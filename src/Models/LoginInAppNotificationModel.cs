namespace President.Models
{
	/// <summary>
	/// A friend logged in; a tap visits them from the player's own city.
	/// </summary>
	[SubClass(InAppNotificationType.LOGIN)]
	public class LoginInAppNotificationModel : InAppNotificationModel
	{
		public override bool IsTouchable(Session session)
		{
			return session != null && session.isMyCityAndSinglePlay;
		}
	}
}
