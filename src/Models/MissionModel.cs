using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A mission of the user: accepted (started), done (finished), and the progress of its counted
	/// conditions.
	/// </summary>
	public class MissionModel : ModelBase
	{
		[SerializableField("missionId")]
		protected Def<MissionDef>.Ref m_def;

		[SerializableField("started"), Optional]
		protected bool m_started;

		[SerializableField("finished"), Optional]
		protected bool m_finished;

		[SerializableField("progresses"), Optional]
		protected List<MissionConditionProgressModel> m_progresses = new List<MissionConditionProgressModel>();

		public MissionModel()
		{
		}

		public MissionModel(MissionDef def)
		{
			m_def = def.Reference;
		}

		public MissionDef def
		{
			get { return m_def != null ? m_def.Value : null; }
		}

		/// <summary>
		/// The missions the mission belongs to.
		/// </summary>
		public Missions parent { get; set; }

		public bool started
		{
			get { return m_started; }
			set { m_started = value; }
		}

		public bool finished
		{
			get { return m_finished; }
			set { m_finished = value; }
		}

		/// <summary>
		/// Done: the mission was finished.
		/// </summary>
		public bool completed
		{
			get { return m_finished; }
		}

		MobMissionMessageModel m_missionMessage;

		/// <summary>
		/// What the mob bringing the mission says; null for a mission no mob brings.
		/// </summary>
		public MobMissionMessageModel missionMessage
		{
			get
			{
				if (def == null || !def.IsMobMission) return null;
				return m_missionMessage ?? (m_missionMessage = new MobMissionMessageModel { mission = this });
			}
		}

		/// <summary>
		/// A mission that invites to visit a friend.
		/// </summary>
		public bool isTravel
		{
			get { return def != null && def.balloonType == FeelingType.TRAVEL; }
		}

		/// <summary>
		/// A mission that challenges to a match.
		/// </summary>
		public bool isChallenge
		{
			get { return def != null && def.balloonType == FeelingType.CHALLENGE; }
		}

		/// <summary>
		/// Cleared: ready to be finished.
		/// </summary>
		public bool isClear
		{
			get { return isReadyForFinish; }
		}

		public List<MissionConditionProgressModel> progresses
		{
			get { return m_progresses; }
			set { m_progresses = value ?? new List<MissionConditionProgressModel>(); }
		}

		/// <summary>
		/// Accepted, not finished, and every condition to complete it is met.
		/// </summary>
		public bool isReadyForFinish
		{
			get
			{
				if (!m_started || m_finished || def == null || parent == null || parent.user == null) return false;
				return def.completeConditions.All(x => x.IsValid(parent.user, GetProgress(x)));
			}
		}

		/// <summary>
		/// The progress of the condition; one is made when the mission has none for it yet.
		/// </summary>
		public MissionConditionProgressModel GetProgress(Condition condition)
		{
			var progress = m_progresses.FirstOrDefault(x => x.conditionId == condition.id);
			if (progress == null)
			{
				progress = new MissionConditionProgressModel(condition.id);
				m_progresses.Add(progress);
			}
			return progress;
		}

		/// <summary>
		/// The building the mission is about: the target of its first building condition that has
		/// one for the user.
		/// </summary>
		public BuildingModel GetTargetBuilding(UserModel user)
		{
			if (def == null) return null;
			foreach (var condition in def.completeConditions)
			{
				BuildingModel target = null;
				var buildingCondition = condition as BuildingCondition;
				if (buildingCondition != null)
				{
					target = buildingCondition.GetTarget(user);
				}
				var placement = condition as IPlacementCondition;
				if (target == null && placement != null)
				{
					target = placement.GetTarget(user);
				}
				if (target != null)
				{
					return target;
				}
			}
			return null;
		}
	}
}
