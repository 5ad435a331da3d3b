using System;

namespace President.Models
{
	/// <summary>
	/// A note about a friend shown inside the app (a friend logged in, visited, or has a trouble),
	/// as polling brings it. The "type" field of the saved data picks the subclass.
	/// </summary>
	[SuperClass(typeof(InAppNotificationType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class InAppNotificationModel : IInAppNotification
	{
		[SerializableField("message"), Optional]
		protected string m_message;

		[SerializableField("passport"), Optional]
		protected PassportModel m_passport;

		[SerializableField("notifiedAt"), Optional]
		protected DateTime m_notifiedAt;

		public PassportModel GetPassport()
		{
			return m_passport ?? new PassportModel();
		}

		public string GetMessage()
		{
			return m_message ?? string.Empty;
		}

		public DateTime notifiedAt
		{
			get { return m_notifiedAt; }
			set { m_notifiedAt = value; }
		}

		public abstract bool IsTouchable(Session session);
	}
}
