using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Something a friend offers (a visit, a challenge), shown as a mission a mob brings. The key
	/// tells the events apart and holds what the event is about.
	/// </summary>
	public class FriendEventModel
	{
		[SerializableField("key")]
		protected string m_key;

		[SerializableField("missionId")]
		protected Def<MissionDef>.Ref m_mission;

		[SerializableField("acv"), Optional]
		protected XorInt m_compatibleVersion = 1;

		public string key
		{
			get { return m_key; }
		}

		public MissionDef mission
		{
			get { return m_mission.Value; }
		}

		public int compatibleVersion
		{
			get { return m_compatibleVersion; }
		}
	}
}
