/*
 * Reads the multiplayer status. GetMultiPlayStatus returns a MultiPlayStatusModel with the PvP end
 * time, server time, tournament status type, optional event details and the PvP mission condition,
 * and two obsolete requests remain beside it. The deprecated tournament request reads a bare
 * string into TournamentStatusType through TournamentStatus, which also writes the enum back out
 * when serialized.
 */
using System;
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// トーナメントへの参加状況を取得
	/// 旧仕様
	/// </summary>
	[EntryPoint("/users/status", "トーナメントへの参加状況を取得")]
	[Obsolete]
	public class GetStatus : Api<MsgSettingModel>
	{
	}
	
	/// <summary>
	/// トーナメントへの参加状況を取得2
	/// </summary>
	[EntryPoint("/multi-plays/show", "トーナメントへの参加状況を取得2")]
	public class GetMultiPlayStatus : Api<MultiPlayStatusModel>
	{
	}

	/// <summary>
	/// PVP達成条件
	/// </summary>
	public class PvpCondition
	{
		/// <summary>
		/// PVPの回数
		/// </summary>
		[SerializableField("pvpCount")]
		private int m_pvpCount;

		public int pvpCount { get { return m_pvpCount; } }
	}

	/// <summary>
	/// PVPミッション達成条件
	/// </summary>
	public class MissionPvpCondition
	{
		/// <summary>
		/// 条件
		/// </summary>
		[SerializableField("condition")]
		private PvpCondition m_condition;

		public PvpCondition condition { get { return m_condition; } }
	}
	
	/// <summary>
	/// マルチへの参加状況
	/// </summary>
	public class MultiPlayStatusModel
	{
		/// <summary>
		/// Pvpの終了時刻
		/// </summary>
		[SerializableField("endAt", "Pvp終了時刻"), Optional]
		protected DateTime m_endAt = new DateTime();

		public DateTime endAt { get { return m_endAt; } }
		
		/// <summary>
		/// 現在時刻
		/// </summary>
		[SerializableField("current", "PvP現在時刻"), Optional]
		protected DateTime m_current = new DateTime();

		public DateTime current { get { return m_current; } }

		/// <summary>
		/// Prefers the server time sent as current and falls back to TimeProvider.time when
		/// DateTimeUtil.IsValid rejects it. A missing current keeps new DateTime(), and IsValid
		/// alone decides whether that value passes.
		/// </summary>
		public DateTime GetCurrentTime() {
			if (DateTimeUtil.IsValid(m_current)) {
				return m_current;
			}
			return TimeProvider.time;
		}

		/// <summary>
		/// 現在のステータス
		/// </summary>
		[SerializableField("type", "ステータス")]
		protected TournamentStatusType m_type;

		public TournamentStatusType type { get { return m_type; } }

		/// <summary>
		/// マルチのオプション情報
		/// </summary>
		[SerializableField("options", "イベント情報"), Optional]
		protected MultiEventModel m_option;

		public MultiEventModel option { get { return m_option; } }
		
		/// <summary>
		/// PVPミッションの達成条件
		/// </summary>
		[SerializableField("mission"), TemporaryOptional]
		protected MissionPvpCondition m_missionCondition;

		public MissionPvpCondition missionCondition { get { return m_missionCondition; } }
	}

	/// <summary>
	/// マルチのイベント状況
	/// </summary>
	public class MultiEventModel
	{
		/// <summary>
		/// イベント時のボタン画像
		/// </summary>
		[SerializableField("fileName", "イベント時のボタン画像名")]
		protected string m_fileName;

		public string fileName { get { return m_fileName; } }

		/// <summary>
		/// Builds a new sprite from fileName on each read, using SpriteRepresentation.Common.
		/// </summary>
		public SpriteRepresentation buttonImage { get { return SpriteRepresentation.Common(m_fileName); } }

		/// <summary>
		/// イベントの開始時刻
		/// </summary>
		[SerializableField("startAt", "イベント開始時刻")]
		protected DateTime m_startAt;

		public DateTime startAt { get { return m_startAt; } }

		/// <summary>
		/// イベントの終了時刻
		/// </summary>
		[SerializableField("endAt", "イベント終了時刻")]
		protected DateTime m_endAt;

		public DateTime endAt { get { return m_endAt; } }
	}
	
	/// <summary>
	/// トーナメントへの参加状況を取得
	/// </summary>
	[Obsolete]
	[EntryPoint("/multi-plays/status", "トーナメントへの参加状況を取得")]
	public class GetTournamentStatus : Api<TournamentStatus>
	{ 
	}	
	
	public class TournamentStatus : IObjSerializable, IObjDeserializable
	{
		public TournamentStatus() {}
		
		public TournamentStatusType type {get; private set;}
		
		/// <summary>
		/// Lets a TournamentStatus stand wherever a TournamentStatusType is expected; a null status
		/// throws NullReferenceException.
		/// </summary>
		public static implicit operator TournamentStatusType(TournamentStatus status) {
			return status.type;
		}
		
		object IObjSerializable.Serialize(SerializationContext ctx) 
		{
			// Writes the bare enum value, not a wrapping object, to mirror the plain string read
			// below.
			return type;
		}
		void IObjDeserializable.Deserialize (SerializationContext ctx, IDeserializationRoot o)
		{
			// Enum.Parse matches member names case-sensitively and throws ArgumentException for an
			// unknown name, so every status the server sends must exist in TournamentStatusType.
			type = (TournamentStatusType)Enum.Parse(typeof(TournamentStatusType), o.stringValue);
		}
		
	}
}
