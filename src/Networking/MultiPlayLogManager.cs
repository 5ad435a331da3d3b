using System;
using System.Collections.Generic;
using President.Models;

namespace President.Networking
{
	/// <summary>
	/// The log of the multiplayer room: the past lines the login gives, then those the realtime
	/// channel sends. Only the latest MAX_LOGS lines are kept.
	/// </summary>
	public class MultiPlayLogManager : Singleton<MultiPlayLogManager>
	{
		public const int MAX_LOGS = 50;

		readonly LinkedList<LogModel> m_logs = new LinkedList<LogModel>();
		MultiPlayManager m_channel;

		/// <summary>
		/// A line arrived through the channel.
		/// </summary>
		public event Action<LogModel> OnAddLog = delegate { };

		/// <summary>
		/// Oldest first.
		/// </summary>
		public IEnumerable<LogModel> recentLogs
		{
			get { return m_logs; }
		}

		/// <summary>
		/// True while no realtime channel is open, so no new line can arrive.
		/// </summary>
		public bool silent
		{
			get { return m_channel == null || !m_channel.isReady; }
		}

		/// <summary>
		/// Starts the log over with logs (oldest first) and listens to the channel for new lines.
		/// </summary>
		public void SetPastLogs(List<LogModel> logs)
		{
			m_logs.Clear();
			if (logs != null)
			{
				foreach (var log in logs)
				{
					Keep(log);
				}
			}
			var channel = SingletonBehaviour<MultiPlayManager>.Instance;
			if (channel != m_channel)
			{
				if (m_channel != null)
				{
					m_channel.OnReceiveMsg -= HandleMsg;
				}
				m_channel = channel;
				if (m_channel != null)
				{
					m_channel.OnReceiveMsg += HandleMsg;
				}
			}
		}

		void HandleMsg(Msg msg)
		{
			msg.Dispatch<LogMessagesMsg>(m => {
				if (m.logs == null)
				{
					return;
				}
				foreach (var log in m.logs)
				{
					Keep(log);
					OnAddLog(log);
				}
			});
		}

		void Keep(LogModel log)
		{
			m_logs.AddLast(log);
			while (m_logs.Count > MAX_LOGS)
			{
				m_logs.RemoveFirst();
			}
		}
	}
}
