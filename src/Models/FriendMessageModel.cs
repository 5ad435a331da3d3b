using System;
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// A chat message between friends: who wrote it, what, when, and whether it was read. A message
	/// written in the city also has the writer's avatar; a placeholder stands for one being written.
	/// </summary>
	public class FriendMessageModel
	{
		[SerializableField("id"), Optional]
		protected int m_id;

		[SerializableField("name"), Optional]
		protected string m_name;

		[SerializableField("message"), Optional]
		protected string m_message;

		[SerializableField("createdAt"), Optional]
		protected DateTime m_date = DateTime.Now;

		[SerializableField("isRead"), Optional]
		protected bool m_isRead;

		[SerializableField("isMale"), Optional]
		protected bool m_isMale;

		[SerializableField("self"), Optional]
		protected bool m_self;

		[SerializableField("isSystem"), Optional]
		protected bool m_isSystem;

		/// <summary>
		/// Told when the writer's avatar has loaded.
		/// </summary>
		public event Action OnCompleteLoad = delegate { };

		public FriendMessageModel()
		{
		}

		public FriendMessageModel(string name, string message, bool self, Visitor visitor, bool isPlaceholder, bool isSystem)
		{
			m_name = name;
			m_message = message;
			m_self = self;
			m_isSystem = isSystem;
			this.visitor = visitor;
			this.isPlaceholder = isPlaceholder;
			m_isRead = self;
		}

		/// <summary>
		/// A message of the city's chat log, as the login brought it.
		/// </summary>
		public FriendMessageModel(ChatMessage chat, Session session)
		{
			var writer = chat.user.GetValue(session);
			m_id = chat.user.id;
			m_name = writer != null ? writer.name : string.Empty;
			m_message = chat.message;
			m_date = chat.time;
			m_isSystem = chat.system;
			m_self = session.user != null && session.user.IsSameUser(chat.user);
			m_isRead = m_self;
		}

		public int id
		{
			get { return m_id; }
		}

		public string name
		{
			get { return m_name; }
		}

		public string massage
		{
			get { return m_message; }
		}

		public DateTime date
		{
			get { return m_date; }
		}

		public bool isRead
		{
			get { return m_isRead; }
			set { m_isRead = value; }
		}

		public bool isMale
		{
			get { return m_isMale; }
		}

		public bool self
		{
			get { return m_self; }
		}

		public bool isSystem
		{
			get { return m_isSystem; }
		}

		public Visitor visitor { get; private set; }

		public bool isPlaceholder { get; private set; }

		/// <summary>
		/// The writer's avatar has loaded.
		/// </summary>
		public void CompleteLoad()
		{
			OnCompleteLoad();
		}
	}
}
