namespace President.Models
{
	/// <summary>
	/// A friend came to visit the player's city; a tap greets them there.
	/// </summary>
	[SubClass(InAppNotificationType.VISIT)]
	public class VisitInAppNotificationModel : InAppNotificationModel
	{
		public override bool IsTouchable(Session session)
		{
			return session != null && session.isMyCityAndSinglePlay;
		}
	}
}
