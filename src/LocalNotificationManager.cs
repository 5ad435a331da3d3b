using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President
{
	/// <summary>
	/// Keeps the device notifications the game wants while it is away (one per id), and hands them
	/// to the device when the game goes to the background: the single-play ones if push is on, the
	/// PvP ones if PvP push is on. Coming back cancels them.
	/// </summary>
	public class LocalNotificationManager : Singleton<LocalNotificationManager>
	{
		private readonly Dictionary<int, ILocalNotification> m_notifications = new Dictionary<int, ILocalNotification>();
		private bool m_push = true;
		private bool m_pushPvp = true;

		public void Initialize()
		{
			CancelAll();
		}

		public void SetSetting(bool push, bool pushPvp)
		{
			m_push = push;
			m_pushPvp = pushPvp;
		}

		public void Register(ILocalNotification notification)
		{
			if (notification == null) return;
			m_notifications[notification.id] = notification;
		}

		public void CancelAll()
		{
			PlatformBridge.CancelNotifications();
		}

		/// <summary>
		/// Schedules every notification still to come that the settings allow.
		/// </summary>
		public void PublishToNative()
		{
			PlatformBridge.CancelNotifications();

			var now = TimeProvider.time;
			var title = GameString.GetString(Message.Common_msg.LOCAL_NOTIFICATION_TITLE);
			foreach (var notification in m_notifications.Values.Where(x => x.invokeDate > now))
			{
				var allowed = notification is MultiLocalNotificationModel ? m_pushPvp : m_push;
				if (!allowed) continue;

				PlatformBridge.ScheduleNotification(notification.id, notification.invokeDate, title, notification.message, notification.url);
			}
		}
	}
}
