using System;

namespace President.Models
{
	/// <summary>
	/// An effect a player put on a part of the map for a while: a meteorite, a merchant collecting
	/// coins, a changed buyout or moving price. The "type" field of the saved data picks the
	/// subclass.
	/// </summary>
	[SuperClass(typeof(AreaAbilityType), "type", SuperClassAttribute.Type.STRING)]
	public class AreaAbilityModel : ModelBase
	{
		[SerializableField("startedAt")]
		protected DateTime m_startedAt;

		[SerializableField("completedAt")]
		protected DateTime m_completedAt;

		[SerializableField("area"), Optional]
		protected RectArea m_area = RectArea.Empty;

		[SerializableField("userId"), Optional]
		protected Users.Ref m_user;

		public AreaAbilityModel()
		{
		}

		public AreaAbilityModel(DateTime startedAt, DateTime completedAt, RectArea area, string hash, UserModel user)
			: base(hash)
		{
			m_startedAt = startedAt;
			m_completedAt = completedAt;
			m_area = area ?? RectArea.Empty;
			m_user = user != null ? user.Reference : null;
		}

		public DateTime startedAt
		{
			get { return m_startedAt; }
		}

		public DateTime completedAt
		{
			get { return m_completedAt; }
		}

		/// <summary>
		/// The cells the ability works on; empty for one that works on the user's whole city.
		/// </summary>
		public RectArea area
		{
			get { return m_area; }
		}

		/// <summary>
		/// The user who put the ability.
		/// </summary>
		public Users.Ref user
		{
			get { return m_user; }
		}

		/// <summary>
		/// True while the ability works: started and not yet completed.
		/// </summary>
		public bool IsActive(DateTime time)
		{
			return m_startedAt <= time && time < m_completedAt;
		}
	}
}
