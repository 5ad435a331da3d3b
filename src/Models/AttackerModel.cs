using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// An attacker or a defender in a fight: where it stands, what it aims at (a building, or for
	/// defenders and counterattackers another attacker), the path it walks there and when it may
	/// strike next. A defender is one a defense building sent (createBy).
	/// </summary>
	public class AttackerModel : ModelBase
	{
		public enum EventType
		{
			ATTACK,
			ATTACK_CRITICAL,
			ATTACK_DEFENDER,
			CHANGE_PATH,
			CHANGE_TARGET,
			CHANGE_TARGET_DEFENDER,
			DAMAGE,
			DAMAGE_CRITICAL,
			DELETE,
			REACH_TARGET,
		}

		public class Event
		{
			public Event(EventType type, AttackerModel source, object args = null)
			{
				this.type = type;
				this.source = source;
				this.args = args;
			}

			public EventType type { get; private set; }
			public AttackerModel source { get; private set; }
			public object args { get; private set; }
		}

		// An attacker strikes from this distance (in cells) of the cell it aims at.
		const float ReachDistance = 1.0f;

		[SerializableField("attackerId")]
		protected Def<AttackerDef>.Ref m_def;

		[SerializableField("level"), Optional]
		protected XorInt m_level = 1;

		[SerializableField("userId")]
		protected Users.Ref m_owner;

		[SerializableField("x"), Optional]
		protected XorFloat m_x;

		[SerializableField("y"), Optional]
		protected XorFloat m_y;

		[SerializableField("hp"), Optional]
		protected XorInt m_hp = -1;

		[SerializableField("target"), Optional]
		protected CollectionManager<BuildingModel>.Ref m_target;

		[SerializableField("targetAttacker"), Optional]
		protected CollectionManager<AttackerModel>.Ref m_targetAttacker;

		[SerializableField("createBy"), Optional]
		protected CollectionManager<BuildingModel>.Ref m_createBy;

		[SerializableField("path"), Optional]
		protected List<Vector2> m_path;

		[SerializableField("pathStartedAt"), Optional]
		protected DateTime m_pathStartedAt;

		[SerializableField("lastAttackAt"), Optional]
		protected DateTime m_lastAttackAt;

		[SerializableField("targetChangedAt"), Optional]
		protected DateTime m_targetChangedAt;

		public event Action<Event> OnEvent = delegate { };

		public AttackerModel()
		{
		}

		public AttackerModel(string hash, AttackerDef def, int level, UserModel user, float x, float y, CollectionManager<BuildingModel>.Ref target)
			: base(hash)
		{
			Place(def, level, user, x, y);
			m_target = target;
		}

		/// <summary>
		/// A defender the building sends against the target attacker.
		/// </summary>
		public AttackerModel(string hash, AttackerDef def, int level, UserModel user, float x, float y, CollectionManager<AttackerModel>.Ref targetAttacker, CollectionManager<BuildingModel>.Ref createBy)
			: base(hash)
		{
			Place(def, level, user, x, y);
			m_targetAttacker = targetAttacker;
			m_createBy = createBy;
		}

		void Place(AttackerDef def, int level, UserModel user, float x, float y)
		{
			m_def = def.Reference;
			m_level = level;
			m_owner = user.Reference;
			m_x = x;
			m_y = y;
			m_hp = levelDef.hp;
			m_targetChangedAt = TimeProvider.time;
		}

		public AttackerDef def
		{
			get { return m_def.Value; }
		}

		public AttackerLevelDef levelDef
		{
			get { return AttackerLevelDef.Get(def, m_level); }
		}

		public Users.Ref owner
		{
			get { return m_owner; }
		}

		/// <summary>
		/// The defense building that sent this defender; null for an attacker.
		/// </summary>
		public CollectionManager<BuildingModel>.Ref createBy
		{
			get { return m_createBy; }
		}

		public bool IsDefender
		{
			get { return m_createBy != null && m_createBy.isValid; }
		}

		public int hp
		{
			get { return m_hp < 0 ? levelDef.hp : (int)m_hp; }
			set { m_hp = Mathf.Max(0, value); }
		}

		/// <summary>
		/// Where the attacker stands, in cells: along its path, at its speed in cells a second from
		/// the time the path began; where it was put or stopped without one. The view follows it.
		/// </summary>
		public Vector2 gridPos
		{
			get
			{
				if (m_path == null || m_path.Count == 0) return new Vector2(m_x, m_y);
				return new global::President.Attackers.Path(m_path).GetByDistance((float)(TimeProvider.time - m_pathStartedAt).TotalSeconds * Speed);
			}
			set
			{
				m_x = value.x;
				m_y = value.y;
			}
		}

		/// <summary>
		/// Seconds the view waits before the attacker leaves.
		/// </summary>
		public float delay { get; set; }

		public DateTime lastAttackAt
		{
			get { return m_lastAttackAt; }
			set { m_lastAttackAt = value; }
		}

		public List<Vector2> path
		{
			get { return m_path; }
		}

		public DateTime pathStartedAt
		{
			get { return m_pathStartedAt; }
		}

		#region Targets

		public BuildingModel GetTargetBuilding(Buildings buildings)
		{
			return m_target != null ? m_target.GetValue(buildings) : null;
		}

		public void SetTargetBuilding(BuildingModel building)
		{
			m_target = building != null ? building.Reference() : null;
			m_targetAttacker = null;
			Stop();
			m_targetChangedAt = TimeProvider.time;
		}

		public AttackerModel GetTargetAttacker(Attackers attackers)
		{
			return m_targetAttacker != null ? m_targetAttacker.GetValue(attackers) : null;
		}

		public void SetTargetAttacker(AttackerModel attacker)
		{
			m_targetAttacker = attacker != null ? new CollectionManager<AttackerModel>.Ref(attacker) : null;
			m_target = null;
			Stop();
			m_targetChangedAt = TimeProvider.time;
		}

		/// <summary>
		/// The attacker aims at nothing until it picks a new target.
		/// </summary>
		public void ResetTarget()
		{
			m_target = null;
			m_targetAttacker = null;
			Stop();
			m_targetChangedAt = TimeProvider.time;
		}

		/// <summary>
		/// The target still stands: a building or an attacker with hit points left.
		/// </summary>
		public bool HasValidTarget(Session session)
		{
			var building = GetTargetBuilding(session.buildings);
			if (building != null)
			{
				return building.hp > 0;
			}
			var attacker = GetTargetAttacker(session.attackers);
			return attacker != null && attacker.hp > 0;
		}

		/// <summary>
		/// The buildings a strike of the attacker hits: its target.
		/// </summary>
		public List<BuildingModel> GetTargetBuildings(Session session)
		{
			var building = GetTargetBuilding(session.buildings);
			return building != null ? new List<BuildingModel> { building } : new List<BuildingModel>();
		}

		/// <summary>
		/// The nearest building the attacker can attack: one of another user or team, finished,
		/// still standing and of a kind the attacker attacks.
		/// </summary>
		public BuildingModel GetNextTargetBuilding(Buildings buildings)
		{
			var types = def.attackableBuildingTypes;
			return buildings
				.Where(x => x.user != null && x.user.id != 0 && !x.user.IsSameUserOrTeam(m_owner))
				.Where(x => x.completed && x.hp > 0 && types.Contains(x.GetAttackableType()))
				.OrderBy(x => Distance(x.GetArea()))
				.FirstOrDefault();
		}

		/// <summary>
		/// The cell the attacker walks to: the end of its path, or the cell by its target nearest to
		/// it, or where the target attacker stands.
		/// </summary>
		public Vector2 GetTargetGridPos(Session session)
		{
			var attacker = GetTargetAttacker(session.attackers);
			if (attacker != null)
			{
				return attacker.gridPos;
			}
			var building = GetTargetBuilding(session.buildings);
			if (building == null)
			{
				return gridPos;
			}
			if (HasValidPath())
			{
				return m_path[m_path.Count - 1];
			}
			return NearestCellBeside(building.GetArea());
		}

		float Distance(RectArea area)
		{
			return area.Min(c => (c - gridPos).magnitude);
		}

		Vector2 NearestCellBeside(RectArea area)
		{
			return area.GetExpandedArea(1).Where(c => !area.Contains(c)).OrderBy(c => (c - gridPos).magnitude).FirstOrDefault();
		}

		#endregion

		#region Path and timing

		/// <summary>
		/// The attacker walks the path from the given time.
		/// </summary>
		public void SetPath(List<Vector2> path, DateTime startedAt)
		{
			Stop();
			m_path = path;
			m_pathStartedAt = startedAt;
		}

		/// <summary>
		/// The attacker stands where it is on its path, and has none.
		/// </summary>
		void Stop()
		{
			gridPos = gridPos;
			m_path = null;
		}

		float Speed
		{
			get { return Mathf.Max(1, levelDef.speed); }
		}

		/// <summary>
		/// A path that ends beside the target building.
		/// </summary>
		public bool HasValidPath()
		{
			if (m_path == null || m_path.Count == 0) return false;
			var building = Session.current != null ? GetTargetBuilding(Session.current.buildings) : null;
			if (building == null) return false;
			var end = m_path[m_path.Count - 1];
			return building.GetArea().GetExpandedArea(1).Contains(end) && !building.GetArea().Contains(end);
		}

		/// <summary>
		/// When a new path is due: as soon as the target changed; once searched, not again until
		/// the target changes.
		/// </summary>
		public DateTime GetNextChangePathTime()
		{
			return m_path == null ? m_targetChangedAt : DateTimeUtil.Never;
		}

		/// <summary>
		/// When the attacker may strike next: once it has walked its path (or taken its target), and
		/// an attack interval after its last strike.
		/// </summary>
		public DateTime GetNextAttackableAt()
		{
			var arrivedAt = m_path == null || m_path.Count == 0 ? m_targetChangedAt
				: m_pathStartedAt + TimeSpan.FromSeconds(new global::President.Attackers.Path(m_path).length / Speed);
			if (!DateTimeUtil.IsValid(m_lastAttackAt))
			{
				return arrivedAt;
			}
			var next = m_lastAttackAt + levelDef.attackInterval;
			return next > arrivedAt ? next : arrivedAt;
		}

		/// <summary>
		/// The attacker stands by what it aims at and its interval is over.
		/// </summary>
		public bool IsReadyForAttack(Session session)
		{
			return (GetTargetGridPos(session) - gridPos).magnitude <= ReachDistance && TimeProvider.time >= GetNextAttackableAt();
		}

		/// <summary>
		/// The cheapest path from where the attacker stands to the cell beside its target. A cell
		/// costs one step plus the attackers already heading for it, times the attacker's targeting
		/// multiplier; the cells of the path found are counted in cost for the next search.
		/// </summary>
		public List<Vector2> SearchPathToTarget(Session session, Dictionary<Vector2, int> cost)
		{
			var building = GetTargetBuilding(session.buildings);
			if (building == null)
			{
				return new List<Vector2>();
			}
			var area = building.GetArea();
			var goals = new HashSet<Vector2>(area.GetExpandedArea(1).Where(c => !area.Contains(c)));
			var start = new Vector2(Mathf.Round(gridPos.x), Mathf.Round(gridPos.y));
			var bounds = RectArea.Combine(new[] { area.GetExpandedArea(2), new RectArea(start, Vector2.one).GetExpandedArea(2) });

			var distance = new Dictionary<Vector2, float> { { start, 0f } };
			var previous = new Dictionary<Vector2, Vector2>();
			var open = new List<Vector2> { start };
			var closed = new HashSet<Vector2>();
			Vector2? found = null;
			while (open.Count > 0)
			{
				var current = open.OrderBy(x => distance[x]).First();
				open.Remove(current);
				if (goals.Contains(current))
				{
					found = current;
					break;
				}
				closed.Add(current);
				foreach (var step in s_steps)
				{
					var next = current + step;
					if (closed.Contains(next) || !bounds.Contains(next) || area.Contains(next)) continue;
					int crowd;
					cost.TryGetValue(next, out crowd);
					var d = distance[current] + 1f + crowd * def.targetingMultiplier;
					float known;
					if (!distance.TryGetValue(next, out known) || d < known)
					{
						distance[next] = d;
						previous[next] = current;
						if (!open.Contains(next)) open.Add(next);
					}
				}
			}

			var result = new List<Vector2>();
			if (found == null)
			{
				return result;
			}
			for (var cell = found.Value; ; cell = previous[cell])
			{
				result.Insert(0, cell);
				if (!previous.ContainsKey(cell)) break;
			}
			foreach (var cell in result)
			{
				int crowd;
				cost.TryGetValue(cell, out crowd);
				cost[cell] = crowd + 1;
			}
			return result;
		}

		static readonly Vector2[] s_steps = { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) };

		#endregion

		public void Emit(EventType type)
		{
			Emit(new Event(type, this));
		}

		public void Emit(Event evt)
		{
			OnEvent(evt);
		}

		/// <summary>
		/// The attacker leaves the fight.
		/// </summary>
		public void Delete()
		{
			Emit(EventType.DELETE);
		}
	}
}
