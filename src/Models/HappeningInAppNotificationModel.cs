namespace President.Models
{
	/// <summary>
	/// A friend's city has a trouble; a tap goes to help from the player's own city.
	/// </summary>
	[SubClass(InAppNotificationType.HAPPENING)]
	public class HappeningInAppNotificationModel : InAppNotificationModel
	{
		public override bool IsTouchable(Session session)
		{
			return session != null && session.isMyCityAndSinglePlay;
		}
	}
}
