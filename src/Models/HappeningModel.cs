using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A trouble under way in the city (a fire, a disease, a monster...): it loses hit points as
	/// it is fought, and it gives its rewards when it is overcome. The "happeningType" field of the
	/// saved data picks the subclass.
	/// </summary>
	[SuperClass(typeof(HappeningTargetType), "happeningType", SuperClassAttribute.Type.STRING)]
	public abstract class HappeningModel : ModelBase
	{
		/// <summary>
		/// What friends who help against the trouble get.
		/// </summary>
		public class FriendReward
		{
			[SerializableField("rewards"), Optional]
			protected List<Reward> m_rewards = new List<Reward>();

			public List<Reward> rewards
			{
				get { return m_rewards; }
			}
		}

		[SerializableField("userHappeningId"), Optional]
		protected XorInt m_userHappeningId;

		[SerializableField("happeningParamId"), Optional]
		protected Def<HappeningParamDef>.Ref m_param;

		[SerializableField("startedAt"), Optional]
		protected DateTime m_startedAt;

		[SerializableField("hp"), Optional]
		protected XorInt m_hp = -1;

		[SerializableField("rewards"), Optional]
		protected List<Reward> m_rewards = new List<Reward>();

		[SerializableField("friendReward"), Optional]
		protected FriendReward m_friendReward = new FriendReward();

		[SerializableField("supportStaffId"), Optional]
		protected Def<StaffDef>.Ref m_supportStaff;

		protected HappeningModel()
		{
		}

		protected HappeningModel(HappeningParamDef param, DateTime startedAt, int userHappeningId, List<Reward> rewards, FriendReward friendReward)
		{
			m_param = param != null ? param.Reference : null;
			m_startedAt = startedAt;
			m_userHappeningId = userHappeningId;
			m_rewards = rewards ?? new List<Reward>();
			m_friendReward = friendReward ?? new FriendReward();
		}

		public int userHappeningId
		{
			get { return m_userHappeningId; }
		}

		public HappeningParamDef param
		{
			get { return m_param != null ? m_param.SafeValue : null; }
		}

		public HappeningDef def
		{
			get { return param != null ? param.happeningDef : null; }
		}

		public HappeningType type
		{
			get { return def != null ? def.type : HappeningType.NONE; }
		}

		public DateTime startedAt
		{
			get { return m_startedAt; }
		}

		public int hp
		{
			get { return m_hp < 0 ? (param != null ? param.hp : 0) : (int)m_hp; }
		}

		public List<Reward> rewards
		{
			get { return m_rewards; }
		}

		public FriendReward friendReward
		{
			get { return m_friendReward; }
		}

		/// <summary>
		/// The building the trouble is in; null for one that is in none.
		/// </summary>
		public virtual BuildingModel building
		{
			get { return null; }
		}

		/// <summary>
		/// A friend's staff member helps against the trouble.
		/// </summary>
		public bool isSupported
		{
			get { return m_supportStaff != null && m_supportStaff.isValid; }
		}

		public StaffDef supportStaff
		{
			get { return isSupported ? m_supportStaff.Value : null; }
		}

		/// <summary>
		/// What the balloon of the building in trouble says.
		/// </summary>
		public string GetBadStatusString()
		{
			return def != null ? def.GetBadStatusString() : string.Empty;
		}

		/// <summary>
		/// The buildings whose skill can end the trouble.
		/// </summary>
		public IEnumerable<BuildingDef> GetRescuers()
		{
			var troubleType = type;
			return Def<BuildingDef>.GetAll().Where(x => x.IsRescuableHappening(troubleType)).ToList();
		}

		/// <summary>
		/// A staff member comes to help against the trouble.
		/// </summary>
		public void Support(StaffDef staff)
		{
			m_supportStaff = staff != null ? staff.Reference : null;
		}

		/// <summary>
		/// The trouble loses hit points; it never goes below zero.
		/// </summary>
		public void Damage(int value)
		{
			m_hp = Math.Max(0, hp - value);
		}
	}
}
