/*
 * Exposes a multiplayer log manager's logs to the UI. messages maps the manager's recent logs,
 * while logs that arrive after construction wait in a queue as new messages until OnShowNewMessage
 * clears it. The constructor subscribes to OnAddLog and Dispose unsubscribes, so Dispose has to be
 * called before the manager stops referencing this object.
 */
using President.Networking;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
    public class LogMessageListViewModel : ViewModel
    {
        public LogMessageListViewModel(MultiPlayLogManager logManager)
        {
            m_logManager = logManager;
            m_logManager.OnAddLog += HandleAddLog;
        }

        MultiPlayLogManager m_logManager;
        Queue<LogModel> m_newMessageQueue = new Queue<LogModel>();

        public IEnumerable<LogMessageViewModel> messages
        {
            // Lazy mapping: a new LogMessageViewModel is created for each log on every
            // enumeration.
            get { return m_logManager.recentLogs.Select(x => new LogMessageViewModel(x)); }
        }

        public IEnumerable<LogMessageViewModel> newMessages
        {
            get { return m_newMessageQueue.AsEnumerable().Select(x => new LogMessageViewModel(x)); }
        }

        public int newMessageCount
        {
            get { return m_newMessageQueue.Count; }
        }

        public bool silent
        {
            get { return m_logManager.silent; }
        }

        public override void Dispose()
        {
            m_logManager.OnAddLog -= HandleAddLog;
        }

        void HandleAddLog(LogModel log)
        {
            // Each arriving log is queued and marks the view dirty, so newMessageCount rises until
            // the queue is cleared.
            m_newMessageQueue.Enqueue(log);
            SetDirty();
        }

        protected void OnShowNewMessage()
        {
            m_newMessageQueue.Clear();
        }
    }

    public class LogMessageViewModel : ViewModel
    {
        LogModel m_log;

        public LogMessageViewModel(LogModel log)
        {
            m_log = log;
        }

        public string message
        {
            get { return m_log.message; }
        }

        public string time
        {
            get
            {
                // Converts the time to local time and formats it as month/day hours:minutes,
                // inside a color tag that uses the log's own color.
                return string.Format("<color={0}>{1}</color>", m_log.timeColorTag, m_log.time.ToLocalTime().ToString("MM/dd HH:mm"));
            }
        }
    }
}
