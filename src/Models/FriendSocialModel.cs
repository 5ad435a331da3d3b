using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// What polling tells about the player's friends: events, notifications, messages, whether a
	/// visitor is in the city, and how many seconds to wait before the next poll.
	/// </summary>
	public class FriendSocialModel
	{
		public const int DEFAULT_INTERVAL = 30;

		[SerializableField("interval"), Optional]
		protected int m_interval = DEFAULT_INTERVAL;

		[SerializableField("events"), Optional]
		protected List<FriendEventModel> m_events = new List<FriendEventModel>();

		[SerializableField("inAppNotifications"), Optional]
		protected List<InAppNotificationModel> m_inAppNotifications = new List<InAppNotificationModel>();

		[SerializableField("messages"), Optional]
		protected List<FriendMessageModel> m_messages = new List<FriendMessageModel>();

		[SerializableField("hasVisitor"), Optional]
		protected bool m_hasVisitor;

		public int interval { get { return m_interval; } set { m_interval = value; } }
		public List<FriendEventModel> events { get { return m_events; } }
		public List<InAppNotificationModel> inAppNotifications { get { return m_inAppNotifications; } }

		/// <summary>
		/// Newest first.
		/// </summary>
		public List<FriendMessageModel> messages { get { return m_messages; } }

		public bool hasVisitor { get { return m_hasVisitor; } }
	}
}
