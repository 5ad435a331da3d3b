/*
 * Holds one log entry: a translated message, its time, a color tag, and an optional category, icon
 * and user. An attack log can be attached in code, but it has no SerializableField, so it never
 * comes from or goes into serialized data. Entries built in code repeat one message across the
 * TranslateModel text slots. The message getter turns "<BR>" into line breaks.
 */
using System;
using AttackLogModel = President.Models.Apis.Attack.AttackLogModel;

namespace President.Models
{
	public class LogModel
	{
		[SerializableField( "message" )]
		protected TranslateModel m_message;

		[SerializableField( "actionTime" )]
		protected DateTime m_time;

		[SerializableField( "timeColorTag" )]
		protected string m_timeColorTag = null;

		[Optional]
		[SerializableField( "category" )]
		protected LogCategory m_category;

		[Optional]
		[SerializableField( "icon" )]
		protected LogIcon m_icon;

		[Optional]
		[SerializableField( "user" )]
		protected LogUserModel m_user;

		//情報誌取得用の情報はクライアント側の独自データ
		private AttackLogModel m_attackLog = null;


		public LogModel()
		{
		}

		// メッセージと時刻で作成
		public LogModel( string message, DateTime time ) {
			// Puts the same text in most slots of TranslateModel and leaves three empty, so one
			// untranslated message serves every slot that reads it.
			m_message = new TranslateModel( message, "", "", "", message, message, message, message );
			m_time    = time;
		}

		// メッセージ、カテゴリ、アイコン、時刻で作成
		public LogModel( string message, LogCategory category, LogIcon icon, TimeSpan span = default(TimeSpan), AttackLogModel attackLog = null )
			: this( message, category, icon, TimeProvider.time - span, attackLog ) { }

		public LogModel( string message, LogCategory category, LogIcon icon, DateTime time, AttackLogModel attackLog = null ) {
			m_message  = new TranslateModel( message, "", "", "", message, message, message, message );
			m_time     = time;
			m_category = category;
			m_icon     = icon;
			m_attackLog = attackLog;
		}

		public string message {
			// Replaces "<BR>" markers with line breaks on every read.
			get { return m_message.Value.Replace( "<BR>", "\n" ); }
		}

		public DateTime time {
			get { return m_time; }
		}

		public string timeColorTag {
			get { return m_timeColorTag; }
		}

		public LogCategory category {
			get { return m_category; }
		}

		public LogIcon icon {
			get { return m_icon; }
		}

		public IUserRelationshipModel user {
			get { return m_user; }
		}

		public President.Models.Apis.Attack.AttackLogModel attackLog
		{
			get { return m_attackLog; }
		}

		public static LogModel convertFromAttackLog( AttackLogModel model )
		{
			// Empty message text, EVENT category and no icon, dated at the attack time, with the
			// attack log kept for later lookup.
			LogModel result = new LogModel( string.Empty, LogCategory.EVENT, LogIcon.NONE, model.attackTime, model );
			return result;
		}
	}
}
